/*
 * Writes resource, income, gem and inventory values into the skill scene's labels. Every value
 * except the inventory count goes both to a normal label and to a matching _Off label. A second
 * serializable class highlights a bottom-menu tab by toggling its checked and default object
 * lists.
 */
using System;
using System.Collections.Generic;
using System.Numerics;
using DefineStruct;
using UnityEngine;

[Serializable]
public class YunaRoomSkillSceneView
{  
	// 빌딩 상단
	public UILabel BasicResource;
	public UILabel TickIncomeResource;
	
	public UILabel BasicResource_Off;
	public UILabel TickIncomeResource_Off;
	
	// 하단 카테고리 탭
	public List<YunaRoomSkillSceneBottomMenuCategoryTab> CategoryTabList;
	
	// 수입
	public UILabel TabIncomeAmount;
	public UILabel TickIncomeAmount;
	
	// 젬
	public UILabel GemResource;
	
	// 코스튬 인벤
	public UILabel CostumeInventoryCount;
	
	public UILabel TabIncomeAmount_Off;
	public UILabel TickIncomeAmount_Off;
	public UILabel GemResource_Off;

	public GameObject BackLightRoot;
	
	public void ApplyBasicResourceAmount(BigInteger value)
	{
		BasicResource.text = value.ToUIString();
		
		BasicResource_Off.text = value.ToUIString();
	}
	
	public void ApplyTickIncomeResourceAmount(BigInteger value)
	{
		// Hidden first so that a zero or negative value leaves the label hidden. Only a positive
		// value is shown, with a leading plus before the ToUIString text.
		TickIncomeResource.gameObject.SetActive(false);
		if(value > 0)
		{
			TickIncomeResource.text = "+"+value.ToUIString();
			TickIncomeResource.gameObject.SetActive(true);
		}
		
		TickIncomeResource_Off.gameObject.SetActive(false);
		if(value > 0)
		{
			TickIncomeResource_Off.text = "+"+value.ToUIString();
			TickIncomeResource_Off.gameObject.SetActive(true);
		}
	}
	
	public void ApplyIncomeAmount(BigInteger tab, BigInteger tick)
	{
		// The system string is used as a format pattern for the amount, and a plus sign is put in
		// front of the result.
		TabIncomeAmount.text = "+"+string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000002), tab.ToUIString());
		TickIncomeAmount.text = "+"+string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000003), tick.ToUIString());
		
		TabIncomeAmount_Off.text = "+"+string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000002), tab.ToUIString());
		TickIncomeAmount_Off.text = "+"+string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000003), tick.ToUIString());
	}
	
	public void ApplyGemResourceAmount(BigInteger value)
	{
		// Gems use plain BigInteger.ToString rather than ToUIString, so every digit is shown.
		GemResource.text = value.ToString();
		
		GemResource_Off.text = value.ToString();
	}

	public void ApplyCostumeInventoryCount(int count, int capacity)
	{
		CostumeInventoryCount.text = $"{count}/{capacity}";
	}
}

[Serializable]
public class YunaRoomSkillSceneBottomMenuCategoryTab
{
	public UIView.BottomMenuCategoryType TabType;
	
	public List<GameObject> CheckedObject;
	public List<GameObject> DefaultObject;
	
	public void ApplyCheckedTab(UIView.BottomMenuCategoryType tabType)
	{
		// A tab whose TabType matches shows its CheckedObject list and hides DefaultObject. Every
		// other tab does the reverse.
		var activeFlag = tabType == TabType;
		
		CheckedObject.ForEach(o=>o.SetActive(activeFlag));
		DefaultObject.ForEach(o=>o.SetActive(!activeFlag));
	}
}
