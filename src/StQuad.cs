/*
 * Per-quad settings StMesh reads: sort order, atlas tile, tiling and tint.
 */
using UnityEngine;

public class StQuad : MonoBehaviour {
    public int RenderOrder = 0;
    public int HorizIdx = 0;
    public int VertIdx = 0;
    public int HorizTiling = 1;
    public int VertTiling = 1;
    public Color TintColor = Color.white;
}
