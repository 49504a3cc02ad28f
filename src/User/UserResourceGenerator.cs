/*
 * Maps a user's owned generator from JSON; ResourceGeneratorData uses Level as the income factor
 * and cost exponent, and each DoubleIncomeLevel step doubles income.
 */
using System;
using UnityEngine;
using Pathfinding.Serialization.JsonFx;

namespace User
{
//------------------------------------------------------------------------------
[System.Serializable]public class UserResourceGenerator
//------------------------------------------------------------------------------
{    
    [JsonName("ResourceId")]
	public int ResourceId;
    [JsonName("ResourceGeneratorId")]
	public int ResourceGeneratorId;
    [JsonName("Level")]
	public int Level;
    [JsonName("DoubleIncomeLevel")]
	public int DoubleIncomeLevel;
}
}
