/*
 * Copies a costume slot's cached data into its UI widgets and toggles its two lock markers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class CostumeSlotView
{
	public UILabel Name;
	public UILabel Desc;
	public List<UILabel> UpgradeCost;
	public List<UILabel> Purcahsed;
	public UISprite DefaultIcon;
	public UILabel SereisCount;
	public GameObject InvenCapLocked;
	public GameObject RequirementLocked;
	
	public void ApplyCostumeSlotData(CostumeSlotData data)
	{
		DefaultIcon.spriteName = data.CostumeItemData.CostumeItemShop.IconSpriteName;
		
		Name.text = data.CostumeItemData.CostumeItemShop.Name;
		Desc.text = data.DescCashed;
		// Every label in the list gets the same cost string.
		UpgradeCost.ForEach(l=>l.text=data.UpgradeCostString);
		Purcahsed.ForEach(l=>l.text=GgUtil.GetSystemString(eSystemStringType.Common_3000035));
		
		// A count of zero or less hides the label and leaves its old text unchanged.
		var showSeriesCount = data.CostumeSeriesCountCashed > 0;
		SereisCount.gameObject.SetActive(showSeriesCount);
		if(showSeriesCount)
		{
			SereisCount.text = data.CostumeSeriesCountCashed.ToString();
		}
	}

	public void ApplyUpgradeState(bool invenCapExist, bool reqirementCondition)
	{
		InvenCapLocked.SetActive(!invenCapExist);
		// At most one lock shows, and the inventory lock wins: a full inventory with an unmet
		// requirement shows only InvenCapLocked.
		RequirementLocked.SetActive((invenCapExist) && (!reqirementCondition));
	}
}
