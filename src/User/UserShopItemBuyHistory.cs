using System;
using Pathfinding.Serialization.JsonFx;

namespace User
{
//------------------------------------------------------------------------------
[System.Serializable]public class UserShopItemBuyHistory
//------------------------------------------------------------------------------
{    
    [JsonName("ShopItemId")]
	public int ShopItemId;
    /// <summary>
    /// The item can be bought again from this time on.
    /// </summary>
    [JsonName("ActivateReadyTime")]
	public DateTime ActivateReadyTime;
}
}
