/*
 * Two seconds after Start, tells the first CrossFade found on this object or its children to fade
 * to the configured texture, UV offset and scale.
 */
using System.Collections;
using UnityEngine;

public class TestCrossFade : MonoBehaviour
{
    public Texture myTexture;
    public Vector2 myUVOffset;
    public Vector2 myScale;
    void Start()
    {
        StartCoroutine(CrossFade());
    }
    private IEnumerator CrossFade()
    {
        yield return new WaitForSeconds(2);

        
        CrossFade effect = gameObject.GetComponentInChildren<CrossFade>();

        // If no CrossFade component is found, nothing happens.
        if (null != effect)
        {
            effect.CrossFadeTo(myTexture, myUVOffset, myScale);
        }
    }
}
