// Stands in for NGUI's UIGrid and UIWrapContent. A plain stand-in: a grid lays its active children
// out in cells, in child order; a wrap content hands each of its rows to onInitializeItem.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public enum Arrangement
    {
        Horizontal,
        Vertical,
    }

    // Layout settings, set by whoever builds the grid (a prefab in the engine).
    public Arrangement arrangement = Arrangement.Horizontal;
    public int maxPerLine = 0;
    public float cellWidth = 200f;
    public float cellHeight = 200f;

    // Places the active children one cell apart: along a line, starting a new line after
    // maxPerLine cells (0: a single line); lines go down (Horizontal) or right (Vertical).
    public void Reposition()
    {
        int i = 0;
        foreach (Transform child in transform.m_children.ToArray())
        {
            if (!child.gameObject.activeSelf)
                continue;
            int along = maxPerLine > 0 ? i % maxPerLine : i;
            int line = maxPerLine > 0 ? i / maxPerLine : 0;
            float z = child.localPosition.z;
            child.localPosition = arrangement == Arrangement.Horizontal
                ? new Vector3(cellWidth * along, -cellHeight * line, z)
                : new Vector3(cellWidth * line, -cellHeight * along, z);
            ++i;
        }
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
