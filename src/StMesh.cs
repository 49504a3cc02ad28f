/*
 * Builds one Unity mesh from a list of StQuad components. UpdateBuffers sorts the quads by
 * RenderOrder and turns each one into four world-space vertices, with matching tile UVs and tint
 * colours. UpdateMesh then writes those lists into the mesh, along with a two-triangle index
 * pattern for each quad. Create must run once to assign the mesh to the MeshFilter that Awake
 * found or added; later updates rewrite that same mesh.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Need to be attached to an empty game object
/// </summary>
public class StMesh : MonoBehaviour {
	private Mesh mesh;
	private MeshFilter meshFilter;
	private int[] indices;
    private List<StQuad> sorted;

    private List<Vector3> vertices = new List<Vector3>();
    private List<Vector2> uvs = new List<Vector2>();
    private List<Color> colors = new List<Color>();

    void Awake() {
        if (meshFilter == null) {
            meshFilter = gameObject.GetComponent<MeshFilter>();
        }
        if (meshFilter == null) {
            meshFilter = gameObject.AddComponent<MeshFilter>();
        }
    }

    /// <summary>
    /// The four vertices i..i+3 of each quad become triangles (i+2, i, i+1) and (i, i+2, i+3); the
    /// array is reused while its length still fits.
    /// </summary>
    private int[] GenerateIndexBuffer(int vertexCount, int indexCount) {
        if (indices == null || indices.Length != indexCount) {
            indices = new int[indexCount];
        }
        int id = 0;
        for (int i = 0; i < vertexCount; i += 4) {
            indices[id++] = i + 2;
            indices[id++] = i;
            indices[id++] = i + 1;
            indices[id++] = i;
            indices[id++] = i + 2;
            indices[id++] = i + 3;
        }
        return indices;
    }

    private void UpdateMesh() {
        var vertexCount = vertices.Count;
        // Six indices per four vertices: 8 vertices give 12 indices.
        int indexCount = vertexCount / 2 * 3;
        if (mesh == null) {
            mesh = new Mesh();
        }
        // Cleared first, so a smaller vertex set never meets the old triangles.
        mesh.Clear();
        mesh.SetVertices(vertices);
        mesh.SetUVs(0, uvs);
        mesh.SetColors(colors);
        GenerateIndexBuffer(vertexCount, indexCount);
        mesh.triangles = indices;
    }

    public void Create() {
        UpdateMesh();
        meshFilter.mesh = mesh;
    }

    public void UpdateBuffers(List<StQuad> quads) {
        // The sorted copy is rebuilt only when the quad count or the quads change; changing
        // RenderOrder alone does not re-sort.
        if (sorted == null || quads.Count != sorted.Count || !sorted.TrueForAll(quads.Contains)) {
            sorted = new List<StQuad>(quads);
            for (int i = 0; i < quads.Count; i++) {
                sorted[i] = quads[i];
            }
            sorted.Sort((x, y) => { return x.RenderOrder.CompareTo(y.RenderOrder); });
        }
        // Buffers are refilled from scratch on every call, even when the sorted order is reused.
        vertices.Clear();
        uvs.Clear();
        colors.Clear();
        for (int i = 0; i < sorted.Count; i++) {
            StQuad q = sorted[i];
			Vector3 pos = q.transform.position;
			Vector3 scale = q.transform.lossyScale;
			Quaternion rotation = q.transform.rotation;
			Vector4 verts;
			// Corners are offsets of half the lossy scale, so a quad spans its x and y scale,
			// rotated about its position.
			verts.x = -(scale.x / 2.0f);
			verts.y = -(scale.y / 2.0f);
			verts.z = scale.x / 2.0f;
			verts.w = scale.y / 2.0f;
            float htInv = 1.0f / q.HorizTiling;
            float vtInv = 1.0f / q.VertTiling;
            Vector4 uv;
            // Selects tile (HorizIdx, VertIdx) in a HorizTiling by VertTiling grid: with tiling 4
            // and index 1, u runs from 0.25 to 0.5.
            uv.x = htInv * q.HorizIdx;
            uv.y = vtInv * q.VertIdx;
            uv.z = htInv * (q.HorizIdx + 1);
            uv.w = vtInv * (q.VertIdx + 1);
            // In local axes the corners run bottom-left, top-left, top-right, bottom-right,
            // matching the index pattern and the UVs added below.
            Vector3 v0 = new Vector3(verts.x, verts.y);
            Vector3 v1 = new Vector3(verts.x, verts.w);
            Vector3 v2 = new Vector3(verts.z, verts.w);
            Vector3 v3 = new Vector3(verts.z, verts.y);
            v0 = rotation * v0;
            v1 = rotation * v1;
            v2 = rotation * v2;
            v3 = rotation * v3;
			v0 += pos;
			v1 += pos;
			v2 += pos;
			v3 += pos;
			vertices.Add(v0);
            vertices.Add(v1);
            vertices.Add(v2);
            vertices.Add(v3);
            uvs.Add(new Vector3(uv.x, uv.y));
            uvs.Add(new Vector3(uv.x, uv.w));
            uvs.Add(new Vector3(uv.z, uv.w));
            uvs.Add(new Vector3(uv.z, uv.y));
            colors.Add(q.TintColor);
            colors.Add(q.TintColor);
            colors.Add(q.TintColor);
            colors.Add(q.TintColor);
        }
        UpdateMesh();
    }
}
