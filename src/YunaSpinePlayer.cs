using Spine;
using UnityEngine;

/// <summary>
/// No behaviour yet: Start and Update are empty.
/// </summary>
public class YunaSpinePlayer : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
