/*
 * Shows one active tap skill in an upgrade list, along with its upgrade button. OnSetData fills
 * the icon, name, level and cost. ApplyUpgradeState is called separately with the current resource
 * and tap generator level; it decides whether the upgrade button shows and is enabled, and it
 * updates the lock and max-level markers.
 */
using System;
using System.Collections.Generic;
using System.Numerics;
using DefineStruct;
using UnityEngine;

public class ActiveTapSkillSlot : SceneUnitySlot<ActiveTapSkillSlotData, ActiveTapSkillSlot>
{
	[SerializeField]
	private ActiveTapSkillSlotView view;

	[SerializeField]
	private TS2ButtonDirection upgrade;

	protected override void OnSetData(ActiveTapSkillSlotData data)
	{
		view.ApplyActiveTapSkillSlotData(data);
	}

	public void ApplyUpgradeState(BigInteger currentResource, int tapGeneratorLevel)
	{
		// A skill the user does not own never counts as max level.
		bool maxLevel = data.TapSkillData.UserSkill != null && (data.TapSkillData.UserSkill.Level >= data.TapSkillData.Skill.MaxLevel);
		bool unlocked = data.TapSkillData.Skill.RequiredTapGeneratorLevel <= tapGeneratorLevel;
		upgrade.gameObject.SetActive(unlocked && !maxLevel);
		// When the skill is locked the button is hidden, so its enabled state is left as it was.
		if (unlocked)
		{
			BigInteger upgradeCost = data.TapSkillData.GetUpgradeCost();
			upgrade.SetEnabled(upgradeCost <= currentResource);
		}
		view.ApplyLockState(data, tapGeneratorLevel);
	}

	public void OnClickUpgrade()
	{
		// Clicks do nothing when there is no callback or while the button is disabled.
		if (data.OnClickUpgrade != null && upgrade.enabledFlag)
		{
			data.OnClickUpgrade(this, data);
			PlaySound_ClickButton();
		}
	}

	private void PlaySound_ClickButton()
	{
		MELRATRA.Global.PlayUISound_ClickButton();
	}
}

public class ActiveTapSkillSlotData
{
	public Compound.TapSkillData TapSkillData;

	public Action<ActiveTapSkillSlot, ActiveTapSkillSlotData> OnClickUpgrade;
}

[Serializable]
public class ActiveTapSkillSlotView
{
	public UISprite Icon;

	public UILabel Name;

	public UILabel Level;

	public UILabel Desc;

	public List<UILabel> UpgradeCost;

	public GameObject LockedRoot;

	public UILabel LockedLevel;

	public GameObject MaxLevelRoot;

	public void ApplyActiveTapSkillSlotData(ActiveTapSkillSlotData data)
	{
		Icon.spriteName = data.TapSkillData.Skill.IconSpriteName;
		Name.text = data.TapSkillData.Skill.Name;
		// For an unowned skill, the description is filled by passing 1 to GetActiveSeconds and
		// GetValue.
		if (data.TapSkillData.UserSkill != null)
		{
			Desc.text = string.Format(data.TapSkillData.Skill.Desc, data.TapSkillData.GetActiveSeconds(), data.TapSkillData.GetValue());
		}
		else
		{
			Desc.text = string.Format(data.TapSkillData.Skill.Desc, data.TapSkillData.GetActiveSeconds(1), data.TapSkillData.GetValue(1));
		}
		// An unowned skill shows a system string, and an owned one shows a zero-padded level such
		// as "Lv.05".
		Level.text = ((data.TapSkillData.UserSkill == null) ? GgUtil.GetSystemString(eSystemStringType.Common_3000017) : $"Lv.{data.TapSkillData.UserSkill.Level:00}");
		string costString = data.TapSkillData.GetUpgradeCost().ToUIString();
		// Every label in UpgradeCost gets the same cost text.
		UpgradeCost.ForEach(delegate(UILabel l)
		{
			l.text = costString;
		});
	}

	public void ApplyLockState(ActiveTapSkillSlotData data, int tapGeneratorLevel)
	{
		bool unlocked = data.TapSkillData.Skill.RequiredTapGeneratorLevel <= tapGeneratorLevel;
		LockedRoot.SetActive(!unlocked);
		if (!unlocked)
		{
			LockedLevel.text = string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000022), data.TapSkillData.Skill.RequiredTapGeneratorLevel);
		}
		bool active = data.TapSkillData.UserSkill != null && data.TapSkillData.UserSkill.Level >= data.TapSkillData.Skill.MaxLevel;
		MaxLevelRoot.SetActive(active);
	}
}
