// Stands in for NGUI's UITweener, TweenAlpha, TweenScale, AnimatedAlpha and AnimatedColor. A plain
// stand-in: a tween runs from its start to its end value over duration seconds (after delay),
// advancing in Update with Time.deltaTime, then disables itself. The animated components apply
// their value to the widget on the same object at the end of every frame.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    // The engine stand-in's AnimationCurve holds no keys, so the tweens run linear.
    public AnimationCurve animationCurve;
    public float duration = 1f;
    public float delay = 0f;

    private float mFactor;
    private float mDelayLeft;

    void Update()
    {
        float dt = Time.deltaTime;
        if (mDelayLeft > 0f)
        {
            mDelayLeft -= dt;
            if (mDelayLeft > 0f)
                return;
            dt = -mDelayLeft;
            mDelayLeft = 0f;
        }
        mFactor += duration > 0f ? dt / duration : 1f;
        if (mFactor < 1f)
        {
            OnUpdate(mFactor);
            return;
        }
        mFactor = 1f;
        OnUpdate(1f);
        enabled = false;
    }

    public void PlayForward()
    {
        enabled = true;
    }

    // Back to the start value, with the delay to wait again.
    public void ResetToBeginning()
    {
        mFactor = 0f;
        mDelayLeft = delay;
        OnUpdate(0f);
    }

    // Sets the value for a point of the tween, 0 (start) to 1 (end).
    protected abstract void OnUpdate(float factor);

    // Needed by TweenAlpha.Begin: the object's tween of type T (added if missing), set going.
    internal static T Begin<T>(GameObject go, float duration, float delay) where T : UITweener
    {
        T comp = go.GetComponent<T>();
        if (comp == null)
            comp = go.AddComponent<T>();
        comp.duration = duration;
        comp.delay = delay;
        comp.mFactor = 0f;
        comp.mDelayLeft = delay;
        comp.enabled = true;
        return comp;
    }

    // Needed by TweenAlpha.Begin: jumps to the end at once.
    internal void Finish()
    {
        mFactor = 1f;
        OnUpdate(1f);
        enabled = false;
    }
}

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    // The alpha of the widget or panel on this object.
    public float value
    {
        get
        {
            UIRect rect = GetComponent<UIRect>();
            return rect != null ? rect.alpha : 1f;
        }
        set
        {
            UIRect rect = GetComponent<UIRect>();
            if (rect != null)
                rect.alpha = value;
        }
    }

    protected override void OnUpdate(float factor)
    {
        value = Mathf.Lerp(from, to, factor);
    }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        return Begin(go, duration, alpha, 0f);
    }

    // Fades the object from its current alpha to alpha; a duration of 0 or less sets it at once.
    public static TweenAlpha Begin(GameObject go, float duration, float alpha, float delay)
    {
        TweenAlpha comp = Begin<TweenAlpha>(go, duration, delay);
        comp.from = comp.value;
        comp.to = alpha;
        if (duration <= 0f)
            comp.Finish();
        return comp;
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    public Vector3 value
    {
        get { return transform.localScale; }
        set { transform.localScale = value; }
    }

    protected override void OnUpdate(float factor)
    {
        value = Vector3.Lerp(from, to, factor);
    }
}

public class AnimatedAlpha : MonoBehaviour
{
    public float alpha = 1f;

    void LateUpdate()
    {
        UIRect rect = GetComponent<UIRect>();
        if (rect != null)
            rect.alpha = alpha;
    }
}

public class AnimatedColor : MonoBehaviour
{
    public Color color = Color.white;

    void LateUpdate()
    {
        UIWidget widget = GetComponent<UIWidget>();
        if (widget != null)
            widget.color = color;
    }
}
