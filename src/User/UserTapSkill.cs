/*
 * Maps a user's tap skill from JSON; TapSkillData uses Level in its linear value and duration
 * formulas and treats level 0 as not learned.
 */
using System;
using UnityEngine;
using Pathfinding.Serialization.JsonFx;

namespace User
{
//------------------------------------------------------------------------------
[System.Serializable]public class UserTapSkill
//------------------------------------------------------------------------------
{    
    [JsonName("SkillId")]
	public int SkillId;
	/// <summary>
	/// 스킬 레벨
	/// </summary>
    [JsonName("Level")]
	public int Level;
	/// <summary>
	/// 스킬 사용 횟수
	/// </summary>
    [JsonName("ActiveCount")]
	public int ActiveCount;
}
}
