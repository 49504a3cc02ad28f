/*
 * One achievement row, pairing the condition to meet with the asset granted, plus display text and
 * an icon.
 */
using DefineStruct;

namespace Table
{
    public class Achievement
    {
        public int AchievementId;
        public int AchievementSequenceId;
        public GameCondition Condition;
        public GameAsset Reward;
        public string Name;
        public string Desc;
        public string IconSpriteName;
    }
}
