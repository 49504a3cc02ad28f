/*
 * Announces a newly obtained costume by showing the costume item's icon sprite. Create builds and
 * fills the popup, and closing it plays the UI click sound through Global.
 */
using DefineStruct;
using static SGT;
using UnityEngine;

[PrefabPath("Prefabs/Logic/GetCostumePopup")]
public class GetCostumePopup : Popup
{
    [SerializeField]
    private UISprite Icon;


    public static GetCostumePopup Create(Table.CostumeItem costumeItem)
    {
        var popup = CreatePopup<GetCostumePopup>();
        popup.Initialize(costumeItem);
        return popup;
    }

    private void Initialize(Table.CostumeItem costumeItem)
    {
        Icon.spriteName = costumeItem.IconSpriteName;
    }

    protected override void OnClose()
    {
        PlaySound_ClickButton();
    }

    protected override void OnOpen()
    {

    }

    private void PlaySound_ClickButton()
    {
        Global.PlayUISound_ClickButton();
    }
}
