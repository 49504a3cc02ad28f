/*
 * Pairs the achievement table rows with the user's achievement progress to find the next
 * achievement to pursue and to test completion. GetCurrentAchievement walks the list against the
 * user's sequence id, and CheckAllComplete takes the highest sequence id in the list and passes it
 * to CheckComplete.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using UnityEngine.UI;
using Table;
using User;

namespace Compound
{
//------------------------------------------------------------------------------
public class AchievementData
//------------------------------------------------------------------------------
{
    public int AchievementId;
    public List<Table.Achievement> AchievementList;
    public UserAchievement UserAchievement;

    /// <summary>
    /// 현재 달성 대상인 업적 반환.
    /// </summary>
    public Table.Achievement GetCurrentAchievement()
    {
        if (AchievementList.Count > 0)
        {
            var sequenceId = 0;

            // With no user record the sequence id stays 0, so the first entry with a positive
            // sequence id counts as current.
            if (UserAchievement != null)
                sequenceId = UserAchievement.AchievementSequenceId;

            foreach (var achievement in AchievementList)
            {
                // Returns the first entry in list order whose sequence id passes the user's, so
                // list order decides the result; for example, with the user at 2 and ids 1, 2, 3,
                // entry 3 is returned.
                if (achievement.AchievementSequenceId > sequenceId)
                    return achievement;
            }

            // Once the user has passed every entry, the last entry is returned instead of null.
            return AchievementList[AchievementList.Count - 1];
        }

        return null;
    }

    /// <summary>
    /// 지정된 순서의 업적까지 달성했다면 true.
    /// </summary>
    public bool CheckComplete(int sequenceId)
    {
        if (UserAchievement == null)
            return false;

        if (UserAchievement.AchievementSequenceId >= sequenceId)
            return true;

        return false;
    }

    /// <summary>
    /// 모든 업적을 달성 했으면 true.
    /// </summary>
    public bool CheckAllComplete()
    {
        // Enumerable.Max throws on an empty sequence, so AchievementList must hold at least one
        // entry here.
        var sequenceId = AchievementList.Select(a => a.AchievementSequenceId).Max();

        return CheckComplete(sequenceId);
    }
}
}
