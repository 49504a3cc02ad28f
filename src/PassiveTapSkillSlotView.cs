/*
 * Holds the data for a passive tap skill row and renders it. The data pairs a tap skill with
 * purchase and upgrade click callbacks. The view fills the name, description, level and cost
 * labels, and separately toggles the locked and max-level overlays from the tap generator level.
 */
using DefineStruct;
using System;
using System.Collections.Generic;
using UnityEngine;

public class PassiveTapSkillSlotData
{

    public Compound.TapSkillData TapSkillData;
    public Action<PassiveTapSkillSlot, PassiveTapSkillSlotData> OnClickPurchase;
    public Action<PassiveTapSkillSlot, PassiveTapSkillSlotData> OnClickUpgrade;
}

[Serializable]
public class PassiveTapSkillSlotView
{
    public UISprite Icon;
    public UILabel Name;
    public UILabel Level;
    public UILabel Desc;
    public List<UILabel> PurchaseCost;
    public List<UILabel> UpgradeCost;

    public GameObject LockedRoot;
    public UILabel LockedLevel;

    public GameObject MaxLevelRoot;

    public void ApplyPassiveTapSkillSlotData(PassiveTapSkillSlotData data)
    {
        Name.text = data.TapSkillData.Skill.Name;
        // An owned skill's description uses the parameterless GetActiveSeconds and GetValue, while
        // an unowned skill is described at level 1.
        if (data.TapSkillData.UserSkill != null)
        {
            Desc.text = string.Format(data.TapSkillData.Skill.Desc,data.TapSkillData.GetActiveSeconds(), data.TapSkillData.GetValue());
        }
        else
        {
            Desc.text = string.Format(data.TapSkillData.Skill.Desc,data.TapSkillData.GetActiveSeconds(1), data.TapSkillData.GetValue(1));
        }
        // Unowned skills show a system string instead of a level, and owned skills pad the level
        // to two digits, so level 5 reads Lv.05.
        Level.text = (data.TapSkillData.UserSkill == null) ? GgUtil.GetSystemString(eSystemStringType.Common_3000017) : string.Format("Lv.{0:00}", data.TapSkillData.UserSkill.Level);

        // The purchase and upgrade labels show the same figure, since both come from
        // GetUpgradeCost.
        var costString = data.TapSkillData.GetUpgradeCost().ToUIString();
        PurchaseCost.ForEach(l => l.text = costString);
        UpgradeCost.ForEach(l => l.text = costString);
    }

    public void ApplyLockState(PassiveTapSkillSlotData data, int tapGeneratorLevel)
    {
        var tapGeneratorSatisfied = data.TapSkillData.Skill.RequiredTapGeneratorLevel <= tapGeneratorLevel;
        LockedRoot.SetActive(!tapGeneratorSatisfied);
        // The required-level text is set only while the row is locked.
        if (!tapGeneratorSatisfied)
        {
            LockedLevel.text = string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000022), data.TapSkillData.Skill.RequiredTapGeneratorLevel);
        }

        var isMaxLevel = data.TapSkillData.UserSkill != null &&
                         data.TapSkillData.UserSkill.Level >= data.TapSkillData.Skill.MaxLevel;
        MaxLevelRoot.SetActive(isMaxLevel);
    }
}
