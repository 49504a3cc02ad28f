/*
 * Writes a GeneratorSlotData onto the row's widgets. ApplyGeneratorSlotData fills the icon, name,
 * upgrade effect and costs, and branches on whether the user owns the generator: an unowned one
 * shows a placeholder level, describes the income from GetIncome(1, 0) and hides the double bonus.
 * ApplyLockState separately shows the lock overlay with the required tap generator level.
 */
using Compound;
using DefineStruct;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class GeneratorSlotView
{
    public UISprite Icon;
    public UILabel Name;

    public UILabel Level;
    public UILabel Desc;

    /// <summary>
    /// Every label in each of these lists receives the same text.
    /// </summary>
    public List<UILabel> UpgradeEffect;
    public List<UILabel> UpgradeCost;
    public List<UILabel> UpgradeCost_10;
    public List<UILabel> UpgradeCost_100;

    public GameObject DoubleBonus;
    public UIProgressBar DoubleBonusProgressBar;

    public GameObject LockedRoot;
    public UILabel LockedLevel;

    public void ApplyGeneratorSlotData(GeneratorSlotData data)
    {
        this.Icon.spriteName = data.GeneratorData.ResourceGenerator.IconSpriteName;
        this.Name.text = data.GeneratorData.ResourceGenerator.Name;

        var deltaString = string.Format("+{0} {1}", data.UpgradeIncomeDeltaString, GgUtil.GetSystemString(eSystemStringType.Common_3000020));
        this.UpgradeEffect.ForEach(l =>
        {
            l.text = deltaString;
        });

        if (data.GeneratorData.UserResourceGenerator == null)
        {
            this.Level.text = GgUtil.GetSystemString(eSystemStringType.Common_3000030);
            // Desc is a format string whose slot 0 receives an income value; here it is the income
            // from GetIncome(1, 0) instead of the cached income string.
            this.Desc.text = string.Format(data.GeneratorData.ResourceGenerator.Desc, data.GeneratorData.GetIncome(1, 0).ToUIString());
            this.UpgradeCost.ForEach(l => l.text = data.UpgradeCostString);
            this.UpgradeCost_10.ForEach(l => l.text = data.UpgradeCostString_10);
            this.UpgradeCost_100.ForEach(l => l.text = data.UpgradeCostString_100);

            this.DoubleBonusProgressBar.value = 0.0f;
            DoubleBonus.SetActive(false);
            return;
        }

        var level = data.GeneratorData.UserResourceGenerator.Level;
        this.Level.text = $"Lv.{level}";
        this.Desc.text = string.Format(data.GeneratorData.ResourceGenerator.Desc, data.IncomeString);
        this.UpgradeCost.ForEach(l => l.text = data.UpgradeCostString);
        this.UpgradeCost_10.ForEach(l => l.text = data.UpgradeCostString_10);
        this.UpgradeCost_100.ForEach(l => l.text = data.UpgradeCostString_100);

        var activeBonus = data.GeneratorData.ReadyDoubleIncomeBonus();
        DoubleBonus.SetActive(activeBonus);
        // Progress toward the next double-income bonus is the level's remainder modulo the
        // interval: with interval 25 and level 60 the remainder is 10 and the bar shows 0.4. An
        // interval of zero makes DivRem throw.
        var interval = data.GeneratorData.ResourceGenerator.IncomeDoubleIntervalLevel;
        System.Math.DivRem(level, interval, out var mod);
        this.DoubleBonusProgressBar.value = (float)mod / (float)interval;
    }

    public void ApplyLockState(GeneratorSlotData data, int tapGeneratorLevel)
    {
        var activeState = data.GeneratorData.ResourceGenerator.RequiredTapGeneratorLevel <= tapGeneratorLevel;
        this.LockedRoot.SetActive(!activeState);
        // The label text is set only while locked, so an unlocked row keeps its old text under a
        // hidden root.
        if (!activeState)
        {
            this.LockedLevel.text = string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000033), data.GeneratorData.ResourceGenerator.RequiredTapGeneratorLevel);
        }
    }
}
