/*
 * Renders one achievement row. AchievementSlotData pairs the user's achievement data with the
 * player's current progress for its condition and with a reward callback. The slot hands this data
 * to AchievementSlotView for display and enables the reward button only for an unclaimed
 * achievement whose condition is met. The view fills the icon and texts, picks a reward block by
 * reward type, and sets a progress bar, a progress label and a row of claimed and unclaimed
 * sequence markers.
 */
using System;
using System.Collections.Generic;
using DefineStruct;
using Table;
using UnityEngine;

[PrefabPath("Prefabs/Logic/AchievementSlot")]
public class AchievementSlot : SceneUnityDynamicSlot<AchievementSlotData, AchievementSlot>
{
	[SerializeField]
	private AchievementSlotView view;

	[SerializeField]
	private TS2ButtonDirection rewardButton;

	protected override void OnSetData(AchievementSlotData data)
	{
		view.ApplyAchievementSlotData(data);
		bool currentAchievementComplete = data.GetCurrentAchievementComplete();
		bool currentAchievementConditionComplete = data.GetCurrentAchievementConditionComplete();
		// If progress has reached the target but the current step is already complete, the button
		// stays disabled.
		rewardButton.SetEnabled(!currentAchievementComplete && currentAchievementConditionComplete);
	}

	public void OnClickReward()
	{
		// The enabledFlag check means clicks on a disabled button do nothing, and no sound plays.
		if (rewardButton.enabledFlag)
		{
			data.OnClickReward(this, data);
			MELRATRA.Global.PlayUISound_ClickButton();
		}
	}
}

public class AchievementSlotData
{
	public Compound.AchievementData AchievementData;

	public DefineStruct.GameCondition CurrentCondition;

	public Action<AchievementSlot, AchievementSlotData> OnClickReward;

	public bool GetCurrentAchievementConditionComplete()
	{
		Achievement currentAchievement = AchievementData.GetCurrentAchievement();
		// The condition is met when progress is at least the target, so 1000 against a target of
		// 1000 counts as met.
		return CurrentCondition.Value >= currentAchievement.Condition.Value;
	}

	public bool GetCurrentAchievementComplete()
	{
		Achievement currentAchievement = AchievementData.GetCurrentAchievement();
		return AchievementData.CheckComplete(currentAchievement.AchievementSequenceId);
	}
}

[Serializable]
public class AchievementSlotView
{
	public UISprite Icon;

	public UILabel Name;

	public UILabel Desc;

	public UIProgressBar Progress;

	public UILabel ProgressLabel;

	public List<GameObject> CompleteSequecne;

	public List<GameObject> IncompleteSequecne;

	public GameObject GemRoot;

	public UILabel GemValue;

	public GameObject IncomeMultiplierRoot;

	public UILabel IncomeMultiplierType;

	public UILabel IncomeMultiplierValue;

	public void ApplyAchievementSlotData(AchievementSlotData data)
	{
		Achievement currentAchievement = data.AchievementData.GetCurrentAchievement();
		Icon.spriteName = currentAchievement.IconSpriteName;
		Name.text = currentAchievement.Name;
		Desc.text = currentAchievement.Desc;
		// An ADD_RESOURCE reward with key 2 shows the GemRoot block with the amount; reward types
		// not matched below leave both blocks as they were.
		if (currentAchievement.Reward.AssetType == DefineStruct.AssetType.ADD_RESOURCE && currentAchievement.Reward.Key == 2)
		{
			GemRoot.SetActive(true);
			IncomeMultiplierRoot.SetActive(false);
			GemValue.text = currentAchievement.Reward.IntValue.ToString();
		}
		else if (currentAchievement.Reward.AssetType == DefineStruct.AssetType.TAP_INCOME_MULTIPLIER)
		{
			GemRoot.SetActive(false);
			IncomeMultiplierRoot.SetActive(true);
			IncomeMultiplierType.text = GgUtil.GetSystemString(eSystemStringType.Common_3000013);
			IncomeMultiplierValue.text = string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000015), currentAchievement.Reward.IntValue);
		}
		else if (currentAchievement.Reward.AssetType == DefineStruct.AssetType.TOTAL_INCOME_MULTIPLIER)
		{
			GemRoot.SetActive(false);
			IncomeMultiplierRoot.SetActive(true);
			IncomeMultiplierType.text = GgUtil.GetSystemString(eSystemStringType.Common_3000014);
			IncomeMultiplierValue.text = string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000015), currentAchievement.Reward.IntValue);
		}
		DefineStruct.ConditionType conditionType = currentAchievement.Condition.ConditionType;
		// The value is scaled before the integer division to keep six decimal places: current 250
		// and target 1000 give 250 * 1000000 / 1000 = 250000, and times 1E-06 that is 0.25.
		Progress.value = (float)(data.CurrentCondition.Value * 1000000 / currentAchievement.Condition.Value) * 1E-06f;
		// RESOURCE_AMOUNT conditions print the full values through ToUIString, while other
		// condition types print IntValue.
		if (conditionType == DefineStruct.ConditionType.RESOURCE_AMOUNT)
		{
			ProgressLabel.text = $"{data.CurrentCondition.Value.ToUIString()}/{currentAchievement.Condition.Value.ToUIString()}";
		}
		else
		{
			ProgressLabel.text = $"{data.CurrentCondition.IntValue}/{currentAchievement.Condition.IntValue}";
		}
		// With no user record yet, no steps count as claimed.
		int claimedSequenceId = 0;
		if (data.AchievementData.UserAchievement != null)
		{
			claimedSequenceId = data.AchievementData.UserAchievement.AchievementSequenceId;
		}
		// Marker i counts as claimed when i is below the claimed sequence id: with id 2, complete
		// markers 0 and 1 are shown, and incomplete markers from index 2 on are shown.
		int completeCount = CompleteSequecne.Count;
		for (int i = 0; i < completeCount; i++)
		{
			CompleteSequecne[i].SetActive(i < claimedSequenceId);
		}
		int incompleteCount = IncompleteSequecne.Count;
		for (int j = 0; j < incompleteCount; j++)
		{
			IncompleteSequecne[j].SetActive(j >= claimedSequenceId);
		}
	}
}
