/*
 * Maps one skill activation from JSON; TapSkillData.ApplyCooltime overwrites all three times on
 * each activation, with the ready time set to the start time plus the cooldown.
 */
using System;
using UnityEngine;
using Pathfinding.Serialization.JsonFx;

namespace User
{
//------------------------------------------------------------------------------
[System.Serializable]public class UserTapSkillActiveHistory
//------------------------------------------------------------------------------
{    
    [JsonName("SkillId")]
	public int SkillId;
    [JsonName("ActiveValue")]
	public int ActiveValue;
    [JsonName("ActivateStartTime")]
	public DateTime ActivateStartTime;
    [JsonName("ActivateFinishTime")]
	public DateTime ActivateFinishTime;
    [JsonName("ActivateReadyTime")]
	public DateTime ActivateReadyTime;
}
}
