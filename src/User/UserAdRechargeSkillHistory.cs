using System;
using Pathfinding.Serialization.JsonFx;

namespace User
{
//------------------------------------------------------------------------------
[System.Serializable]public class UserAdRechargeSkillHistory
//------------------------------------------------------------------------------
{    
    [JsonName("ActivateStartTime")]
	public DateTime ActivateStartTime;
    /// <summary>
    /// The skill cooldowns can be reset by an ad again from this time on.
    /// </summary>
    [JsonName("ActivateReadyTime")]
	public DateTime ActivateReadyTime;
}
}
