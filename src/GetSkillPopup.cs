/*
 * Announces a newly gained tap skill with its name, icon and description, and runs an optional
 * callback when the popup closes.
 */
using System;
using DefineStruct;
using UnityEngine;

[PrefabPath("Prefabs/Logic/GetSkillPopup")]
public class GetSkillPopup : Popup
{
    [SerializeField]
    private UILabel skillName;

    [SerializeField]
    private UILabel skillDesc;

    [SerializeField]
    private UISprite skillIcon;

    private Action onClose;

    public static GetSkillPopup Create(Compound.TapSkillData tapSkillData, Action onClose)
    {
        var popup = CreatePopup<GetSkillPopup>();
        popup.Initialize(tapSkillData, onClose);
        return popup;
    }

    private void Initialize(Compound.TapSkillData tapSkillData, Action onClose)
    {
        this.onClose = onClose;
        skillName.text = tapSkillData.Skill.Name;
        skillIcon.spriteName = tapSkillData.Skill.IconSpriteName;
        // The skill description is a format string. Placeholder {0} gets the active seconds and
        // {1} gets the value, both taken at level 1.
        skillDesc.text = string.Format(tapSkillData.Skill.Desc, tapSkillData.GetActiveSeconds(1), tapSkillData.GetValue(1));
    }

    protected override void OnOpen()
    {

    }

    protected override void OnClose()
    {
        if(onClose != null)
        {
            onClose();
        }
    }
}
