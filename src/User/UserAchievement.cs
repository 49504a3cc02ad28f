using Pathfinding.Serialization.JsonFx;

namespace User
{
//------------------------------------------------------------------------------
[System.Serializable]public class UserAchievement
//------------------------------------------------------------------------------
{    
    [JsonName("AchievementId")]
	public int AchievementId;
    /// <summary>
    /// The last step of the chain whose reward was taken.
    /// </summary>
    [JsonName("AchievementSequenceId")]
	public int AchievementSequenceId;
}
}
