/*
 * Sizes and places this widget to match the device safe area, taken as a fraction of fullWidget's
 * size. Start reads Screen.safeArea once, stores the width and height ratios, and sets the size
 * and position. Ticking editMode makes Update reapply the stored ratios once.
 */
using UnityEngine;

[RequireComponent(typeof(UIWidget))]
public class SafeAreaWidget : MonoBehaviour
{
    [SerializeField] private UIWidget fullWidget;
    [SerializeField] private bool editMode = false;

    [SerializeField] private float widthRatio = 1f;
    [SerializeField] private float heightRatio = 1f;

    // Use this for initialization
    void Start()
    {
        if (fullWidget == null)
        {
            return;
        }

        // Safe-area center as a 0..1 fraction of the screen, e.g. a center of 540 on a 1080-wide
        // screen gives 0.5.
        float x = Screen.safeArea.center.x / Screen.width;
        float y = Screen.safeArea.center.y / Screen.height;

        widthRatio = Screen.safeArea.width / Screen.width;
        heightRatio = Screen.safeArea.height / Screen.height;

        UIWidget tWidget = GetComponent<UIWidget>();
        tWidget.width = (int)(this.widthRatio * fullWidget.width);
        tWidget.height = (int)(this.heightRatio * fullWidget.height);

        // Subtracting 0.5 makes the value an offset from fullWidget's center, e.g. x = 0.55 with
        // width 1000 gives +50.
        transform.localPosition = new Vector3((x - 0.5f) * fullWidget.width, (y - 0.5f) * fullWidget.height, 0f);
    }
    private void Update()
    {
        if (editMode)
        {
            // Cleared first so the resize runs once per toggle. It reuses the stored ratios and
            // does not read Screen.safeArea again.
            editMode = false;
            if (fullWidget == null)
            {
                return;
            }

            UIWidget tWidget = GetComponent<UIWidget>();
            tWidget.width = (int)(this.widthRatio * fullWidget.width);
            tWidget.height = (int)(this.heightRatio * fullWidget.height);
        }
    }
}
