using UnityEngine;

public class ShaderParamUpdate : MonoBehaviour
{
    public float ratio = 0;

    // Update is called once per frame
    void Update()
    {
        // Rehooked every frame, and each render pushes the current ratio.
        GetComponent<UITexture>().onRender = OnRender;
    }

    private void OnRender(Material mat)
    {
        mat.SetFloat("_Ratio", ratio);
    }
}
