/*
 * Shows a one-label popup and runs a supplied callback when it closes.
 */
using System;
using UnityEngine;

[PrefabPath("Prefabs/Logic/CommonPopupOne")]
public class CommonPopupOne : Popup
{
	[SerializeField] UILabel text;

	private Action onClose;

	public static CommonPopupOne Create(string text, Action onClose)
	{
		var p = CreatePopup<CommonPopupOne>();
		p.Initialize(text, onClose);
		
		return p;
	}

	void Initialize(string text, Action onClose)
	{
		this.text.text = text;
		this.onClose = onClose;
	}

	protected override void OnOpen()
	{

	}

	protected override void OnClose()
	{
		// Called with no null check, so the onClose passed to Create must not be null.
		onClose.Invoke();
	}
}
