/*
 * Asks the player to confirm equipping a costume. Create fills the title, description and icon
 * from the costume item inside the slot data and stores a confirm callback. Confirming runs that
 * callback if there is one, plays the click sound and closes the popup. Closing by any path also
 * plays the click sound.
 */
using System;
using DefineStruct;
using static SGT;
using UnityEngine;

[PrefabPath("Prefabs/Logic/EquipCostumePopup")]
public class EquipCostumePopup : Popup
{
    [SerializeField]
    private UILabel title;

    [SerializeField]
    private UILabel desc;

    [SerializeField]
    private UISprite Icon;

    private Action onConfirm;

    public static EquipCostumePopup Create(CostumeInventorySlotData data, Action onConfirm)
    {
        var popup = CreatePopup<EquipCostumePopup>();
        popup.Initialize(data, onConfirm);
        return popup;
    }

    private void Initialize(CostumeInventorySlotData data, Action onConfirm)
    {
        title.text = data.CostumeInventoryData.CostumeItem.Name;
        desc.text = data.CostumeInventoryData.CostumeItem.Desc;
        Icon.spriteName = data.CostumeInventoryData.CostumeItem.IconSpriteName;       

        this.onConfirm = onConfirm;

    }

    protected override void OnClose()
    {
        Global.PlayUISound_ClickButton();
    }

    protected override void OnOpen()
    {

    }

    public void OnClickConfirm()
    {
        if(onConfirm != null)
        {
            onConfirm();
        }
        Global.PlayUISound_ClickButton();
        Close();
    }
}
