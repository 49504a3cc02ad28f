/*
 * One tutorial quest row with its description text and the condition to meet; PopupInfo holds
 * popup messages, an icon name and an open delay.
 */
using DefineStruct;

namespace Table
{
    public class TutorialQuest
    {
        public int TutorialQuestId;
        public string Desc;
        public string CompleteDesc;
        public GameCondition Condition;
        
        public TutorialQuestPopupInfo PopupInfo;
    }

    public class TutorialQuestPopupInfo
    {
        /// <summary>
        /// Fields default to empty strings and zero delay when a row leaves them unset.
        /// </summary>
        public string Message = string.Empty;
        public string Message2 = string.Empty;
        public string DoubleBonusGuidIconSpriteName = string.Empty;
        public float OpenDelay = 0f;
    }
}
