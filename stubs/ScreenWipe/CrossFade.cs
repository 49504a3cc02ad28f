// Stands in for the CrossFade script (blends a renderer's texture into another). A plain
// stand-in: nothing is drawn; CrossFadeTo logs.
using UnityEngine;

public class CrossFade : MonoBehaviour
{
    public void CrossFadeTo(Texture curTexture, Vector2 offset, Vector2 tileScale)
    {
        Debug.Log(string.Format("CrossFade.CrossFadeTo: {0} offset {1} scale {2}", curTexture != null ? curTexture.name : "null", offset, tileScale));
    }
}
