/*
 * Shows a guide popup with one icon and two text labels, all supplied by the caller, and runs the
 * caller's callback when the popup closes. Create builds and fills the popup in one step, and
 * onClose must be non-null because OnClose invokes it without a check.
 */
using System.Numerics;
using Table;
using UnityEngine;
using UnityEngine.UI;
using System;

[PrefabPath("Prefabs/Logic/DoubleBonusGuidePopup")]
public class DoubleBonusGuidePopup : Popup
{
    [SerializeField]
    private UISprite icon;

    [SerializeField]
    private UILabel text;

    [SerializeField]
    private UILabel text2;

    private Action onClose;

    public static DoubleBonusGuidePopup Create(string iconSpriteName, string text, string text2, Action onClose)
    {
        var popup = CreatePopup<DoubleBonusGuidePopup>();
        popup.Initialize(iconSpriteName, text, text2, onClose);
        return popup;
    }

    private void Initialize(string iconSpriteName, string text, string text2,Action onClose)
    {
        icon.spriteName = iconSpriteName;
        this.text.text = text;
        this.text2.text = text2;
        this.onClose = onClose;        
    }

    protected override void OnOpen()
    {

    }

    protected override void OnClose()
    {
        onClose();
    }
}
