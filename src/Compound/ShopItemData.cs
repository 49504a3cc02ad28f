using UnityEngine;
using UnityEngine.UI;
using Table;
using User;

namespace Compound
{
//------------------------------------------------------------------------------
public class ShopItemData
//------------------------------------------------------------------------------
{
    /// <summary>
    /// Table shop entry paired with the player's purchase history.
    /// </summary>
    public ShopItem ShopItem;
    public UserShopItemBuyHistory UserShopItemBuyHistory;
}
}
