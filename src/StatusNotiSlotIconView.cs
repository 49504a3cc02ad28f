/*
 * Shows the icon only when its type matches the entry's type, and tints the sprite with the key
 * color for gem and heart types.
 */
using System;
using UnityEngine;

[Serializable]
public class StatusNotiSlotIconView
{
	public StatusNotiSlotIconType Type;
	public GameObject Icon;

	public void ApplyStatusNotiSlotIconType(StatusNotiSlotIconType type, Color color)
	{
		this.Icon.SetActive(type == this.Type);
		if(type == StatusNotiSlotIconType.GEM || type == StatusNotiSlotIconType.HEART)
		{
			var sprite = this.Icon.GetComponent<UISprite>();
			if(sprite != null)
			{
				sprite.color = color;
			}
		}
	}
}
