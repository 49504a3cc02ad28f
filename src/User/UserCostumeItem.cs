/*
 * Maps a user's owned costume from JSON, where the "ItemId" key fills the CostumeItemId field.
 */
using UnityEngine;
using Pathfinding.Serialization.JsonFx;

namespace User
{
//------------------------------------------------------------------------------
public class UserCostumeItem
//------------------------------------------------------------------------------
{    
    [JsonName("UserCostumeItemId")]
	public int UserCostumeItemId;
    [JsonName("ItemId")]
	public int CostumeItemId;
}
}
