// Stands in for NGUI's widgets: UIRect, UIWidget, UIBasicSprite, UISprite, UILabel, UITexture and
// UIPanel. A plain stand-in: each widget holds what is set on it (text, sprite, colour, alpha,
// pivot, size); nothing is drawn.
using UnityEngine;

// The common base of UIWidget and UIPanel; TweenAlpha and AnimatedAlpha fade either through it.
public abstract class UIRect : MonoBehaviour
{
    public abstract float alpha { get; set; }
}

public class UIWidget : UIRect
{
    public enum Pivot
    {
        TopLeft,
        Top,
        TopRight,
        Left,
        Center,
        Right,
        BottomLeft,
        Bottom,
        BottomRight,
    }

    public delegate void OnRenderCallback(Material mat);

    // Called with the widget's material each time it is drawn (here: at the end of every frame).
    public OnRenderCallback onRender;

    private Color mColor = Color.white;
    private Pivot mPivot = Pivot.Center;
    private int mWidth = 100;
    private int mHeight = 100;
    private Material mMaterial;

    public Color color
    {
        get { return mColor; }
        set { mColor = value; }
    }

    public override float alpha
    {
        get { return mColor.a; }
        set { mColor.a = value; }
    }

    public Pivot pivot
    {
        get { return mPivot; }
        set { mPivot = value; }
    }

    public int width
    {
        get { return mWidth; }
        set { mWidth = value; }
    }

    public int height
    {
        get { return mHeight; }
        set { mHeight = value; }
    }

    // Bottom-left, top-left, top-right, bottom-right, in local space around the pivot.
    public Vector3[] localCorners
    {
        get
        {
            int p = (int)mPivot;
            float x0 = -(p % 3) * 0.5f * mWidth;
            float y0 = -(2 - p / 3) * 0.5f * mHeight;
            float x1 = x0 + mWidth;
            float y1 = y0 + mHeight;
            return new Vector3[] { new Vector3(x0, y0), new Vector3(x0, y1), new Vector3(x1, y1), new Vector3(x1, y0) };
        }
    }

    // Asks for the geometry to be rebuilt; the stand-in keeps no geometry.
    public void SetDirty()
    {
    }

    void LateUpdate()
    {
        if (onRender == null)
            return;
        if (mMaterial == null)
            mMaterial = new Material();
        onRender(mMaterial);
    }
}

public class UIBasicSprite : UIWidget
{
    private float mFillAmount = 1f;

    public float fillAmount
    {
        get { return mFillAmount; }
        set { mFillAmount = Mathf.Clamp01(value); }
    }
}

public class UISprite : UIBasicSprite
{
    public UIAtlas atlas { get; set; }

    public string spriteName { get; set; }

    // Sizes the widget to its sprite's size in the atlas and puts it on whole pixels.
    public void MakePixelPerfect()
    {
        UISpriteData sprite = atlas != null ? atlas.GetSprite(spriteName) : null;
        if (sprite != null)
        {
            width = sprite.width;
            height = sprite.height;
        }
        Vector3 pos = transform.localPosition;
        transform.localPosition = new Vector3((float)System.Math.Round(pos.x), (float)System.Math.Round(pos.y), pos.z);
    }
}

public class UILabel : UIWidget
{
    public enum Effect
    {
        None,
        Shadow,
        Outline,
        Outline8,
    }

    private string mText = "";

    public string text
    {
        get { return mText; }
        set { mText = value ?? ""; }
    }

    public Effect effectStyle { get; set; }

    public Color effectColor { get; set; } = Color.black;

    public Color gradientTop { get; set; } = Color.white;

    public Color gradientBottom { get; set; } = Color.white;
}

public class UITexture : UIWidget
{
}

public class UIPanel : UIRect
{
    private float mAlpha = 1f;

    public override float alpha
    {
        get { return mAlpha; }
        set { mAlpha = Mathf.Clamp01(value); }
    }
}
