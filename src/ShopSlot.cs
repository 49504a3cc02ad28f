/*
 * Drives one shop row. OnSetData renders the item through the view. ApplyState shows the buy
 * button only when the item has no buy history or its cooldown has run out. A buy click runs the
 * slot data's callback, if there is one, and plays the click sound.
 */
using DefineStruct;
using static SGT;
using System;
using UnityEngine;
using User;

[PrefabPath("Prefabs/Logic/ShopSlot")]
public class ShopSlot : SceneUnityDynamicSlot<ShopSlotData, ShopSlot>
{
    [SerializeField]
    private ShopSlotView view;

    [SerializeField]
    private TS2ButtonDirection buyButton;

    protected override void OnSetData(ShopSlotData data)
    {
        view.ApplyShopSlotData(data);
    }

    public void ApplyState(DateTime now)
    {
        // Cooltime 처리
        var userShopItemBuyHistory = data.ShopItemData.UserShopItemBuyHistory;
        if (userShopItemBuyHistory == null)
        {
            buyButton.gameObject.SetActive(true);
        }
        else
        {
            // If the ready time is 120 seconds after now, TotalSeconds is 120 and the button stays
            // hidden; once now reaches or passes the ready time, the button shows.
            var remainCooltime = userShopItemBuyHistory.ActivateReadyTime - now;
            var isCooltime = remainCooltime.TotalSeconds > 0;
            buyButton.gameObject.SetActive(!isCooltime);
        }

        view.ApplyCooltimeState(data,now);
    }

    public void OnClickBuy()
    {
        if(data.OnClickBuy != null)
        {
            data.OnClickBuy(this, data);
        }
        PlaySound_ClickButton();
    }

    private void PlaySound_ClickButton()
    {
        Global.PlayUISound_ClickButton();
    }
}
