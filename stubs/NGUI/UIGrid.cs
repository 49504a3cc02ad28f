// Stands in for NGUI's UIGrid and UIWrapContent. A plain stand-in: a grid lays nothing out; a wrap
// content hands each of its rows to onInitializeItem.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    // Nothing is drawn here, so there is no layout to do.
    public void Reposition()
    {
    }
}

public class UIWrapContent : MonoBehaviour
{
    public delegate void OnInitializeItem(GameObject go, int wrapIndex, int realIndex);

    // The range of real indices shown; equal values mean no limit.
    public int minIndex = 0;
    public int maxIndex = 0;

    public OnInitializeItem onInitializeItem;

    private OnInitializeItem mApplied;

    // Nothing scrolls here: child i shows row i. The rows are handed out again whenever a new
    // onInitializeItem is set.
    void Update()
    {
        if (onInitializeItem == null || ReferenceEquals(onInitializeItem, mApplied))
            return;
        mApplied = onInitializeItem;
        int i = 0;
        foreach (Transform child in transform.m_children.ToArray())
        {
            if (minIndex == maxIndex || (minIndex <= i && i <= maxIndex))
                onInitializeItem(child.gameObject, i, i);
            ++i;
        }
    }
}
