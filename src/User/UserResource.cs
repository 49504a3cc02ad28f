/*
 * Maps a user's balance of one resource from JSON. Amount is marked JsonIgnore, so the JSON
 * mapping never fills it, and it stays zero after loading unless other code sets it.
 */
using System;
using UnityEngine;
using Pathfinding.Serialization.JsonFx;
using System.Numerics;

namespace User
{
//------------------------------------------------------------------------------
[System.Serializable]public class UserResource
//------------------------------------------------------------------------------
{    
    [JsonName("UserResourceKey")]
	public int UserResourceKey;
    [JsonName("ResourceId")]
	public int ResourceId;
    [JsonIgnore]
	public BigInteger Amount;
    [JsonName("UpdateDate")]
	public DateTime UpdateDate;
}
}
