using UnityEngine;

/// <summary>
/// Marks the transform that level-up effects are placed under, published as YunaFxRoot.tr.
/// </summary>
public class YunaFxRoot : MonoBehaviour
{
    public static Transform tr;

    void Awake()
    {
        tr = transform;
    }
}
