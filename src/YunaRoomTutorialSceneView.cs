/*
 * Writes resource and income values into the tutorial scene's labels and holds references to
 * tutorial objects. Unlike the skill scene view, it has no _Off label copies. CategoryTab holds
 * only a selected-state object.
 */
using System;
using System.Collections.Generic;
using System.Numerics;
using DefineStruct;
using UnityEngine;

[Serializable]
public class YunaRoomTutorialSceneView
{
	// 빌딩 상단
	public UILabel BasicResource;
	public UILabel TickIncomeResource;
	
	// 하단 카테고리 탭
	public List<CategoryTab> CategoryTabList;
	
	// 수입
	public UILabel TabIncomeAmount;
	public UILabel TickIncomeAmount;
	
	public GameObject IncomeTab;
	
	public UILabel TutorialLabel;

	public GameObject BotUIRoot;
	
	public GameObject GeneratorGridTab;
	public GameObject CostumeGridTab;

	public UILabel MissionLabel;
	
	public GameObject TutorialBGBlack;

	public GameObject BotMenuArrow;
	public GameObject IncomeArrow;
	
	public GameObject TutorialTab;
	public GameObject BackLightRoot;
	
	public void ApplyBasicResourceAmount(BigInteger value)
	{
		BasicResource.text = value.ToUIString();
	}
	
	public void ApplyTickIncomeResourceAmount(BigInteger value)
	{
		// Hidden before the check so that a zero or negative value leaves no stale amount visible.
		// A positive value is shown with a leading plus.
		TickIncomeResource.gameObject.SetActive(false);
		if(value > 0)
		{
			TickIncomeResource.text = "+"+value.ToUIString();
			TickIncomeResource.gameObject.SetActive(true);
		}
	}
	
	public void ApplyIncomeAmount(BigInteger tab, BigInteger tick)
	{
		// Uses the same format string IDs as the skill scene view, so both scenes build income
		// text the same way.
		TabIncomeAmount.text = "+"+string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000002), tab.ToUIString());
		TickIncomeAmount.text = "+"+string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000003), tick.ToUIString());
	}
}
	
[Serializable]
public class CategoryTab
{
	public GameObject Selected;
}
