/*
 * Generic base for a slot component that holds one data object and passes clicks and long presses
 * to optional callbacks, giving itself as the concrete TSlot type. Subclasses put display refresh
 * in OnSetData. SetData stores both callbacks and always refreshes. UpdateData refreshes only when
 * the reference changes.
 */
using System;
using UnityEngine;

public abstract class SceneUnitySlot<TData, TSlot> : MonoBehaviour
where TData : class
where TSlot : SceneUnitySlot<TData, TSlot>
{
	protected TData data = null;
	protected Action<TSlot, TData> clickAction = null;
	protected Action<TSlot, TData> longPressAction = null;

	public TData GetData()
	{
		return this.data;
	}

	public void SetData(TData data, Action<TSlot, TData> clickAction = null, Action<TSlot, TData> longPressAction = null)
	{
		this.SetClickAction(clickAction);
		this.SetLongClickAction(longPressAction);

		this.UpdateData(data, true);
	}
	public void UpdateData(TData data, bool immadiate = false)
	{
		// Reference comparison, so setting the same object again skips OnSetData unless immadiate
		// is true.
		bool isChanged = this.data != data;

		this.data = data;
		if (isChanged || immadiate)
			this.OnSetData(data);
	}
	public void InvalidateData()
	{
		// Forces a refresh even when the data has not changed.
		this.OnSetData(this.data);
	}

	public void SetClickAction(Action<TSlot, TData> clickAction)
	{
		this.clickAction = clickAction;
	}
	public void SetLongClickAction(Action<TSlot, TData> longPressAction)
	{
		this.longPressAction = longPressAction;
	}
	public void OnClick()
	{
		if (this.clickAction != null)
			this.clickAction(this as TSlot, this.data);
	}
	public void OnLongPress()
	{
		if (this.longPressAction != null)
			this.longPressAction(this as TSlot, this.data);
	}

	protected abstract void OnSetData(TData data);
}
