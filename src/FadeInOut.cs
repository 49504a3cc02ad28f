/*
 * Covers the screen with a fade built from a prefab. A static Fade call loads the instance through
 * GenericPrefab and stores it in inst. It then starts a coroutine that fades out, runs the
 * caller's callback while the screen is covered, waits the given delay, fades back in and finally
 * destroys the object.
 */
using UnityEngine;
using System.Collections;

[PrefabPath("Prefabs/Logic/FadeInOut")]
public class FadeInOut : MonoBehaviour
{
    [SerializeField]
    private UISprite black;

    [SerializeField]
    private GameObject audioSource;

    public static bool Activated
    {
        get
        {
            return inst != null;
        }
    }

    /// <summary>
    /// A newer Fade call replaces this reference. Activated stays true until the current instance
    /// clears it near the end of its own coroutine.
    /// </summary>
    static FadeInOut inst;

    public static void Fade(System.Action onFadeOutFinished, bool sound = false)
    {
        inst = GenericPrefab.Instantiate<FadeInOut>();
        inst.audioSource.SetActive(sound);
        inst.OnFadeOutFinished = onFadeOutFinished;
        inst.StartProcess(0);
    }

    public static void Fade(System.Action onFadeOutFinished, Color tint, float delay, bool sound = false)
    {
        inst = GenericPrefab.Instantiate<FadeInOut>();
        inst.black.color = tint;
        inst.audioSource.SetActive(sound);

        inst.OnFadeOutFinished = onFadeOutFinished;
        inst.StartProcess(delay);
    }

    System.Action OnFadeOutFinished;

    void StartProcess(float delay)
    {
        StartCoroutine(FadeProcess(delay));
    }

    IEnumerator FadeProcess(float delay)
    {
        var ani = GetComponent<Animation>();
        ani.Play("fadeinout_out");

        // The callback runs 0.4 seconds after the fade-out clip starts, so the caller swaps
        // content behind the cover.
        yield return new WaitForSeconds(0.4f);

        if (OnFadeOutFinished != null)
            OnFadeOutFinished();

        yield return new WaitForSeconds(delay);

        ani.Play("fadeinout_in");

        yield return new WaitForEndOfFrame();
        yield return new WaitForSeconds(0.5f);  // 안붙이면 왠지 이상함..

        // The collider is disabled once the fade-in has run for half a second, so it stops
        // catching input before the object is destroyed.
        var comp = GetComponent<BoxCollider>();
        if (comp != null)
            comp.enabled = false;

        var endGo = gameObject;
        // An older instance whose fade overlaps a newer one leaves inst alone, so Activated keeps
        // reflecting the latest fade.
        if (inst == this)
            inst = null;   // 흑백 이미지가 살아있는 한은 유지, 완전히 꺼졌을때 객체 지우고 리셋
        // Activated already reads false here, but the object lives 2.5 seconds more before Destroy
        // removes it.
        yield return new WaitForSeconds(2.5f);
        Destroy(endGo);
    }
}
