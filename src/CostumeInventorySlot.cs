/*
 * Shows one costume in the inventory grid. The icon goes into every listed sprite and is grayed
 * out, with the button disabled, when the costume is not owned; an equipped marker shows for the
 * current costume.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[PrefabPath("Prefabs/Logic/CostumeInventorySlot")]
public class CostumeInventorySlot : SceneUnityDynamicSlot<CostumeInventorySlotData, CostumeInventorySlot>
{
	[SerializeField]
	private CostumeInventorySlotView view;

	[SerializeField]
	private TS2ButtonDirection button;

	protected override void OnSetData(CostumeInventorySlotData data)
	{
		button.SetEnabled(data.Enabled);
		view.ApplyCostumeInventorySlotData(data);
	}
}

public class CostumeInventorySlotData
{
	public Compound.CostumeItemInventoryData CostumeInventoryData;

	public int CurrentUserCostumeItemId;

	/// <summary>
	/// Enabled is checked first, so for an unowned item the null UserCostumeItem is never read.
	/// </summary>
	public bool Equiped => Enabled && CurrentUserCostumeItemId == CostumeInventoryData.UserCostumeItem.UserCostumeItemId;

	public bool Enabled => CostumeInventoryData.UserCostumeItem != null;
}

[Serializable]
public class CostumeInventorySlotView
{
	public List<UISprite> Icon;

	public GameObject Equiped;

	public void ApplyCostumeInventorySlotData(CostumeInventorySlotData data)
	{
		Icon.ForEach(delegate(UISprite s)
		{
			s.spriteName = data.CostumeInventoryData.CostumeItem.IconSpriteName;
			s.color = (data.Enabled ? Color.white : Color.gray);
		});
		Equiped.SetActive(data.Equiped);
	}
}
