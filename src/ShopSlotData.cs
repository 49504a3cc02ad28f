/*
 * Carries a shop item, its buy callback and an income source, and caches the item's formatted
 * description. UpdateCashedData must run before the view reads ShopItemDescCashed.
 */
using DefineStruct;
using System;
using UnityEngine;

public class ShopSlotData
{
    public Compound.ShopItemData ShopItemData;
    public Action<ShopSlot, ShopSlotData> OnClickBuy;
    public Func<System.Numerics.BigInteger> GetTickIncome;


    public string ShopItemDescCashed { get; private set; }

    public void UpdateCashedData()
    {
        ShopItemDescCashed = string.Format(ShopItemData.ShopItem.Desc, GetValueString());
    }

    private string GetValueString()
    {
        string value = string.Empty;

        // Item id 1 scales tick income by the item value, so an income of 40 with a value of 60
        // shows 2400 as a UI string. GetTickIncome must be set for that item.
        if (ShopItemData.ShopItem.ShopItemId == 1)
        {
            value = (GetTickIncome() * ShopItemData.ShopItem.Value).ToUIString();
        }
        else
        {
            value = ShopItemData.ShopItem.Value.ToString();
        }

        return value;
    }
}
