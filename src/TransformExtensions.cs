using UnityEngine;

public static class TransformExtensions
{
    /// <summary>
    /// Parents the object under parent as a UI child: at the parent's origin, unrotated and at
    /// scale 1 whatever it had before.
    /// </summary>
    public static void SetParentEx(this Transform transform, Transform parent)
    {
        transform.parent = parent;
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.identity;
        transform.localScale = Vector3.one;
    }
}
