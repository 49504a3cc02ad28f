/*
 * Renders a shop row's icon, name and cached description, and shows a mm:ss countdown while the
 * item's cooldown is running.
 */
using System;
using UnityEngine;

[Serializable]
public class ShopSlotView
{
    public UISprite Icon;
    public UILabel Name;
    public UILabel Desc;
    public GameObject CooltimeRoot;
    public UILabel Cooltime;

    public void ApplyShopSlotData(ShopSlotData data)
    {
        var shopItem = data.ShopItemData.ShopItem;

        Icon.spriteName = shopItem.IconSpriteName;
        Name.text = shopItem.Name;
        Desc.text = data.ShopItemDescCashed;
    }

    public void ApplyCooltimeState(ShopSlotData data, DateTime now)
    {
        var userCooltime = data.ShopItemData.UserShopItemBuyHistory;
        if (userCooltime == null)
        {
            CooltimeRoot.SetActive(false);
        }
        else
        {
            var cooltimeRemainTime = userCooltime.ActivateReadyTime - now;
            var isVisibleCooltime = cooltimeRemainTime.TotalSeconds > 0;
            CooltimeRoot.SetActive(isVisibleCooltime);
            if (isVisibleCooltime)
            {
                int remainSeconds = 0;
                // Seconds are truncated to whole numbers before the split, so 125.7 seconds left
                // shows 02:05. Past 99 minutes, the minutes simply print with more than two
                // digits.
                int remainMinutes = Math.DivRem((int)cooltimeRemainTime.TotalSeconds, 60, out remainSeconds);
                Cooltime.text = $"{remainMinutes:00}:{remainSeconds:00}";
            }
        }
    }
}
