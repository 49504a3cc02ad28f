using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class StDrawCall : MonoBehaviour {
    [SerializeField]
    private List<StQuad> quads;
    [SerializeField]
    private StMesh targetMesh;

    // Use this for initialization
    void Start () {
        // Runs in edit mode too, so the combined mesh shows in the editor without entering play
        // mode.
        if (targetMesh != null) {
            targetMesh.Create();
        }
    }
	
	// Update is called once per frame
	void Update () {
        if (targetMesh != null && quads != null) {
            targetMesh.UpdateBuffers(quads);
        }
    }

    /// <summary>
    /// Keeps the given list itself; StMesh re-sorts only when the count or the quads change.
    /// </summary>
    public void UpdateQuads(List<StQuad> quads) {
        this.quads = quads;
    }
}
