// Stands in for the ScreenWipe script (camera-to-camera screen transitions). A plain stand-in:
// nothing is drawn; each transition is a coroutine that logs and ends after the given time.
using System.Collections;
using UnityEngine;

public class ScreenWipe : MonoBehaviour
{
    // The ScreenWipe of the scene, set when it wakes.
    public static ScreenWipe use;

    void Awake()
    {
        use = this;
    }

    public IEnumerator CrossFadePro(Camera cam1, Camera cam2, float time)
    {
        return Wipe("CrossFadePro", cam1, cam2, time);
    }

    public IEnumerator CrossFadeInOut(Camera cam1, Camera cam2, float time)
    {
        return Wipe("CrossFadeInOut", cam1, cam2, time);
    }

    private IEnumerator Wipe(string kind, Camera cam1, Camera cam2, float time)
    {
        Debug.Log(string.Format("ScreenWipe.{0}: {1} -> {2}, {3}s", kind, cam1 != null ? cam1.name : "null", cam2 != null ? cam2.name : "null", time));
        yield return new WaitForSeconds(time);
    }
}
