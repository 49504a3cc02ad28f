// Stands in for the CrossFade script (blends a renderer's texture into another). A plain
// stand-in: nothing is drawn; CrossFadeTo logs and runs a coroutine that ends after duration.
using System.Collections;
using UnityEngine;

public class CrossFade : MonoBehaviour
{
    // Not the script's API: the stand-in's fade time in seconds.
    public float duration = 1f;

    public void CrossFadeTo(Texture curTexture, Vector2 offset, Vector2 tileScale)
    {
        Debug.Log(string.Format("CrossFade.CrossFadeTo: {0} offset {1} scale {2}", curTexture != null ? curTexture.name : "null", offset, tileScale));
        StartCoroutine(Fade());
    }

    private IEnumerator Fade()
    {
        yield return new WaitForSeconds(duration);
    }
}
