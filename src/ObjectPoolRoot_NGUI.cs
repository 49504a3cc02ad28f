using UnityEngine;

/// <summary>
/// Marks the transform that ObjectPool_NGUI builds its pool object under, published as
/// ObjectPoolRoot_NGUI.tr.
/// </summary>
public class ObjectPoolRoot_NGUI : MonoBehaviour
{
    public static Transform tr;

    void Awake()
    {
        tr = transform;
    }
}
