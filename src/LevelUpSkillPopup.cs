/*
 * Offers a tap skill level-up. It shows the skill name, puts the upgrade cost on every price
 * label, and shows the skill description at the current and the next level. Confirming runs
 * onConfirm, plays the click sound and closes the popup. Closing without confirming runs onClose
 * instead, because the confirm flag is still false.
 */
using System;
using System.Collections.Generic;
using DefineStruct;
using static SGT;
using UnityEngine;

[PrefabPath("Prefabs/Logic/LevelUpSkillPopup")]
public class LevelUpSkillPopup : Popup
{
    [SerializeField]
    private UILabel skillName;

    [SerializeField]
    private UILabel skillDesc;

    [SerializeField]
    private UILabel nextSkillDesc;

    [SerializeField]
    private List<UILabel> priceList;

    private bool confirm;
    private Action onConfirm;
    private Action onClose;

    public static LevelUpSkillPopup Create(Compound.TapSkillData tapSkillData, Action onConfirm, Action onClose)
    {
        var popup = CreatePopup<LevelUpSkillPopup>();
        popup.Initialize(tapSkillData, onConfirm, onClose);
        return popup;
    }

    private void Initialize(Compound.TapSkillData tapSkillData, Action onConfirm, Action onClose)
    {
        confirm = false;
        this.onConfirm = onConfirm;
        this.onClose = onClose;

        skillName.text = string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000026), tapSkillData.Skill.Name);

        var priceString = tapSkillData.GetUpgradeCost().ToString();
        priceList.ForEach(p => p.text = priceString);

        // A skill that is not yet owned has no UserSkill, so the current description is left empty
        // and the next description shows level 1.
        if (tapSkillData.UserSkill == null)
        {
            skillDesc.text = string.Empty;
            nextSkillDesc.text = string.Format(tapSkillData.Skill.Desc, tapSkillData.GetActiveSeconds(1), tapSkillData.GetValue(1));
        }
        else
        {
            // For an owned skill at level 3, the two descriptions use levels 3 and 4, each filling
            // {0} with active seconds and {1} with the value.
            var userLevel = tapSkillData.UserSkill.Level;
            var nextUserLevel = userLevel + 1;
            skillDesc.text = string.Format(tapSkillData.Skill.Desc, tapSkillData.GetActiveSeconds(userLevel), tapSkillData.GetValue(userLevel));
            nextSkillDesc.text = string.Format(tapSkillData.Skill.Desc, tapSkillData.GetActiveSeconds(nextUserLevel), tapSkillData.GetValue(nextUserLevel));
        }

    }

    protected override void OnClose()
    {
        if (!confirm && onClose != null)
        {
            onClose();
        }
    }

    protected override void OnOpen()
    {

    }

    public void OnClickConfirm()
    {
        // The flag is set first so that OnClose does not also run onClose.
        confirm = true;
        if (onConfirm != null)
        {
            onConfirm();
        }
        PlaySound_ClickButton();
        Close();
    }

    private void PlaySound_ClickButton()
    {
        Global.PlayUISound_ClickButton();
    }
}
