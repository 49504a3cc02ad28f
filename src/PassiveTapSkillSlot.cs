/*
 * Drives one passive tap skill row. OnSetData hands the slot data to the view, which fills the
 * text. ApplyUpgradeState decides which of the purchase and upgrade buttons show and whether they
 * are enabled, then updates the lock and max-level markers. Clicks are forwarded to the slot
 * data's callbacks, but only while the matching button is enabled.
 */
using DefineStruct;
using UnityEngine;

public class PassiveTapSkillSlot : SceneUnitySlot<PassiveTapSkillSlotData, PassiveTapSkillSlot>
{
    [SerializeField]
    private PassiveTapSkillSlotView view;

    [SerializeField]
    private TS2ButtonDirection purchase;

    [SerializeField]
    private TS2ButtonDirection upgrade;

    protected override void OnSetData(PassiveTapSkillSlotData data)
    {
        view.ApplyPassiveTapSkillSlotData(data);
    }

    public void ApplyUpgradeState(System.Numerics.BigInteger currentResource,int tapGeneratorLevel)
    {
        var isPurchased = data.TapSkillData.UserSkill != null;
        var isMaxLevel = data.TapSkillData.UserSkill != null &&
                         data.TapSkillData.UserSkill.Level >= data.TapSkillData.Skill.MaxLevel;
        var isTapGeneratorLevelSatisfied = data.TapSkillData.Skill.RequiredTapGeneratorLevel <= tapGeneratorLevel;
        var isPurchaseable = data.TapSkillData.GetUpgradeCost() <= currentResource;

        // Below the required tap generator level, both buttons are hidden. Otherwise an unowned
        // skill shows purchase, an owned skill below max level shows upgrade, and a maxed skill
        // shows neither. Both buttons are enabled only when the upgrade cost is within
        // currentResource.
        if (isTapGeneratorLevelSatisfied)
        {
            purchase.gameObject.SetActive(!isPurchased && !isMaxLevel);
            upgrade.gameObject.SetActive(isPurchased && !isMaxLevel);
            purchase.SetEnabled(isPurchaseable);
            upgrade.SetEnabled(isPurchaseable);
        }
        else
        {
            purchase.gameObject.SetActive(false);
            upgrade.gameObject.SetActive(false);
        }

        view.ApplyLockState(data, tapGeneratorLevel);
    }

    public void OnClickPurchase()
    {
        if (data.OnClickPurchase != null && purchase.enabledFlag)
        {
            data.OnClickPurchase(this, data);
        }
    }

    public void OnClickUpgrade()
    {
        if (data.OnClickUpgrade != null && upgrade.enabledFlag)
        {
            data.OnClickUpgrade(this, data);
        }
    }
}
