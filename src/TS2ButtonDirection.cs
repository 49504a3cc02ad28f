/*
 * Switches child objects to show a button's enabled, pressed and disabled looks, driven by the
 * press and release events of the UIEventTrigger on the same object. Press and release do nothing
 * while enabledFlag is false. Release also plays releasedAni.
 */
using UnityEngine;

[RequireComponent(typeof(UIButton))]
[RequireComponent(typeof(UIEventTrigger))]
public class TS2ButtonDirection : MonoBehaviour
{
    public GameObject enabled;
    public GameObject pressed;
    public GameObject disabled;
    public Animation releasedAni;

    public bool enabledFlag = true;

    private void Awake()
    {
        UIEventTrigger trigger = gameObject.GetComponent<UIEventTrigger>();
        // EventDelegate binds by method name, so renaming OnPressTrigger or OnReleaseTrigger
        // breaks these bindings.
        trigger.onPress.Add(new EventDelegate(this, "OnPressTrigger"));
        trigger.onRelease.Add(new EventDelegate(this, "OnReleaseTrigger"));

        // Applies the serialized enabledFlag to the visuals at startup.
        SetEnabled(enabledFlag);
    }

    private void OnPressTrigger()
    {
        if (!enabledFlag)
            return;

        if (pressed != null)
            pressed.SetActive(true);
        if (enabled != null)
            enabled.SetActive(false);
    }

    private void OnReleaseTrigger()
    {
        if (!enabledFlag)
            return;

        if (pressed != null)
            pressed.SetActive(false);
        if (enabled != null)
            enabled.SetActive(true);

        if (releasedAni != null)
            releasedAni.Play();
    }

    public void SetEnabled(bool val)
    {
        if (enabled != null)
            enabled.SetActive(val);

        if (disabled != null)
            disabled.SetActive(!val);

        // The flag is what gates the press and release handlers.
        enabledFlag = val;
    }
}
