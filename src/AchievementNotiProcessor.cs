/*
 * Tracks, for each of the user's achievement lines, its current step and the user's matching
 * condition value, and reports whether any step is met but not yet completed. Initialize builds
 * the cache from UserManager. ApplyCondition then refreshes those same entries in place, so data
 * added after Initialize is not picked up until Initialize runs again.
 */
using System.Collections.Generic;


//. 도전리스트 활성화 processor
public class AchievementNotiProcessor
{
    public class AchievementNotiCash
    {
        public Compound.AchievementData AchievementData;
        public Table.Achievement CurrentAchievement;

        public DefineStruct.GameCondition CurrentCondition;

        public bool GetCurrentAchievementConditionComplete()
        {
            // Reaching the target counts as met: a user value of 10 against a target of 10 gives
            // true.
            return CurrentCondition.Value >= CurrentAchievement.Condition.Value;
        }

        public bool GetCurrentAchievementComplete()
        {
            return AchievementData.CheckComplete(CurrentAchievement.AchievementSequenceId);
        }

        public bool DeactiveReward()
        {
            // True when nothing is claimable, because the step is already completed or its
            // condition is not yet reached.
            return GetCurrentAchievementComplete() || !GetCurrentAchievementConditionComplete();
        }
    }

    List<AchievementNotiCash> notiCachList = new List<AchievementNotiCash>();

    public void Initialize(UserManager userManager)
    {
        List<Compound.AchievementData> dataList = userManager.GetAchievementDataList();

        // Gives one cache entry per data item in the same order. An empty data list leaves no
        // entries.
        notiCachList = dataList.ConvertAll((a) =>
        {
            Table.Achievement achievement = a.GetCurrentAchievement();
            AchievementNotiCash notiCash = new AchievementNotiCash()
            {
                AchievementData = a,
                CurrentAchievement = achievement,
                CurrentCondition = userManager.GetCondition(achievement.Condition.ConditionType, achievement.Condition.Key)
            };
            return notiCash;
        });
    }

    /// <summary>
    /// Re-reads the current achievement, since it may have advanced, and caches it with its
    /// condition.
    /// </summary>
    public void ApplyCondition(UserManager userManager)
    {
        foreach(AchievementNotiCash n in notiCachList)
        {
            Table.Achievement achievement = n.AchievementData.GetCurrentAchievement();
            n.CurrentAchievement = achievement;
            n.CurrentCondition = userManager.GetCondition(achievement.Condition.ConditionType, achievement.Condition.Key);
        }
    }

    public bool GetNotiState()
    {
        // TrueForAll returns true on an empty list, so with no entries this is false. Otherwise it
        // is true as soon as any entry has a met, uncompleted step.
        return !notiCachList.TrueForAll((n) => n.DeactiveReward());
    }
}
