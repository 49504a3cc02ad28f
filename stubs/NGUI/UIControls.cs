// Stands in for NGUI's UIProgressBar, UIInput, UIButton, UIEventTrigger, EventDelegate and
// UICamera. A plain stand-in: controls hold their value; the host delivers touches by setting
// UICamera.currentCamera and UICamera.lastHit and sending NGUI's messages (OnPress, OnClick) to
// the touched object.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
    private float mValue = 1f;

    public float value
    {
        get { return mValue; }
        set { mValue = Mathf.Clamp01(value); }
    }
}

public class UIInput : MonoBehaviour
{
    private string mValue = "";

    // The text typed in; the host sets it.
    public string value
    {
        get { return mValue; }
        set { mValue = value ?? ""; }
    }
}

public class UIButton : MonoBehaviour
{
}

public class UIEventTrigger : MonoBehaviour
{
    public List<EventDelegate> onPress = new List<EventDelegate>();
    public List<EventDelegate> onRelease = new List<EventDelegate>();

    // NGUI's press message: true when the touch goes down on this object, false when it lifts.
    void OnPress(bool pressed)
    {
        EventDelegate.Execute(pressed ? onPress : onRelease);
    }
}

// A method of a behaviour, named by string, called with no arguments.
public class EventDelegate
{
    private readonly MonoBehaviour mTarget;
    private readonly string mMethodName;

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        mTarget = target;
        mMethodName = methodName;
    }

    // Needed by UIEventTrigger. False when the target is gone or has no such method.
    internal bool Execute()
    {
        if (mTarget == null)
            return false;
        for (System.Type type = mTarget.GetType(); type != null; type = type.BaseType)
        {
            MethodInfo method = type.GetMethod(mMethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, System.Type.EmptyTypes, null);
            if (method != null)
            {
                method.Invoke(mTarget, null);
                return true;
            }
        }
        return false;
    }

    // Needed by UIEventTrigger.
    internal static void Execute(List<EventDelegate> list)
    {
        foreach (EventDelegate del in list.ToArray())
        {
            if (del != null)
                del.Execute();
        }
    }
}

public class UICamera : MonoBehaviour
{
    private static readonly List<UICamera> mList = new List<UICamera>();

    // The camera of the touch being handled; the host sets it.
    public static Camera currentCamera;

    // Where the touch being handled hit; the host sets it.
    public static RaycastHit lastHit;

    // The first enabled UI camera.
    public static UICamera first
    {
        get { return mList.Count > 0 ? mList[0] : null; }
    }

    void OnEnable()
    {
        mList.Add(this);
    }

    void OnDisable()
    {
        mList.Remove(this);
    }
}
