/*
 * Fans analytics calls out to every tool registered with AddTool. Each user-id, user-property,
 * screen and event call is forwarded to all tools in the list, in the order they were added.
 * Screen logging remembers the current and previous screen name and forwards a screen only when
 * its name changes. The Log… helpers at the end map game actions onto fixed event and parameter
 * names, and all of them go through the int overload of LogEvent. Calls made before any tool is
 * added reach no tool, and nothing is buffered for later.
 */
using UnityEngine;
using System.Collections.Generic;

namespace telvania
{
    /// <summary>
    /// 분석을 위한 매니저
    /// </summary>
    public class AnalyticsManagerMELRATRA : MonoSingleton<AnalyticsManagerMELRATRA>, AnalyticsInterface
    {
        //툴들 FA, AppMetrica 등등 리스트로 관리
        private List<AnalyticsInterface> m_listAnalyticsTools = new List<AnalyticsInterface>();

        //화면 이름 저장
        private string m_strCurrentScreen = string.Empty;
        /// <summary>
        /// Set only by LogScreen, from the old current value when the screen changes. For example,
        /// logging A and then B leaves previous as A and current as B.
        /// </summary>
        private string m_strPreviousScreen = string.Empty;

        void Start()
        {
            SetDontDestroy();
        }

        void OnApplicationPause(bool pauseStatus)
        {
        }

        void Test_FA()
        {
            MELRATRA.Analytics.LogScreen("YunaRoomScene_Skill", name);
            MELRATRA.Analytics.LogEvent("EventTest", "ParameterTest", "parameterValue");
        }

        public void AddTool(AnalyticsInterface tool)
        {
            // Nothing checks for duplicates, so a tool added twice receives every call twice.
            m_listAnalyticsTools.Add(tool);
        }

        public void SetUserId(string userId)
        {
            foreach(var tool in m_listAnalyticsTools)
            {
                tool.SetUserId(userId);
            }
        }

        public void SetUserProperty(string name, string property)
        {
            foreach (var tool in m_listAnalyticsTools)
            {
                tool.SetUserProperty(name, property);
            }
        }

        public void LogScreen(string screenName, string screenClass = "")
        {
            // A repeated name is dropped: LogScreen("Shop") twice in a row forwards only once.
            // screenClass is not compared, so a new class with the same name is dropped too.
            if(false == string.Equals(m_strCurrentScreen, screenName))
            {
                m_strPreviousScreen = m_strCurrentScreen;
                m_strCurrentScreen = screenName;

                foreach (var tool in m_listAnalyticsTools)
                {
                    tool.LogScreen(screenName, screenClass);
                }
            }
        }

        public void LogEvent(string name)
        {
            foreach (var tool in m_listAnalyticsTools)
            {
                tool.LogEvent(name);
            }
        }

        public void LogEvent(string name, string parameterName, string parameterValue)
        {
            foreach (var tool in m_listAnalyticsTools)
            {
                tool.LogEvent(name, parameterName, parameterValue);
            }
        }

        public void LogEvent(string name, string parameterName, int parameterValue)
        {
            foreach (var tool in m_listAnalyticsTools)
            {
                tool.LogEvent(name, parameterName, parameterValue);
            }
        }

        public void LogEvent(string name, string parameterName, long parameterValue)
        {
            foreach (var tool in m_listAnalyticsTools)
            {
                tool.LogEvent(name, parameterName, parameterValue);
            }
        }

        public void LogEvent(string name, string parameterName, double parameterValue)
        {
            foreach (var tool in m_listAnalyticsTools)
            {
                tool.LogEvent(name, parameterName, parameterValue);
            }
        }

        public void LogUserLevelUp(int _iLevel)
        {
            // Every helper below passes an int, so the int overload is chosen. The click, attain
            // and ad helpers always send the value 1 as a counter.
            LogEvent("user_level", "level", _iLevel);
        }

        public void LogLevelUp_Skill1(int _iSkillLevel)
        {
            // The three skill helpers share the event name level_up and differ only in the
            // parameter name, skill1 to skill3, which carries the new level.
            LogEvent("level_up", "skill1", _iSkillLevel);
        }

        public void LogLevelUp_Skill2(int _iSkillLevel)
        {
            LogEvent("level_up", "skill2", _iSkillLevel);
        }

        public void LogLevelUp_Skill3(int _iSkillLevel)
        {
            LogEvent("level_up", "skill3", _iSkillLevel);
        }

        public void LogClickCategory_Girl()
        {
            LogEvent("click_category", "girl", 1);
        }

        public void LogClickCategory_Object()
        {
            LogEvent("click_category", "object", 1);
        }

        public void LogClickCategory_Dress()
        {
            LogEvent("click_category", "dress", 1);
        }

        public void LogClickCategory_Shop()
        {
            LogEvent("click_category", "shop", 1);
        }

        public void LogAttain_Object(int _iItemId)
        {
            // The item id itself becomes the parameter name. Item 1203 logs the event
            // attain_object with parameter "1203" = 1.
            LogEvent("attain_object", _iItemId.ToString(), 1);
        }

        public void LogAttain_Dress(int _iItemId)
        {
            LogEvent("attain_dress", _iItemId.ToString(), 1);
        }

        public void LogAdCharge_Heart()
        {
            LogEvent("ad", "charge_heart", 1);
        }

        public void LogAdCharge_Gem()
        {
            LogEvent("ad", "charge_gem", 1);
        }

        public void LogAdRandomBox()
        {
            LogEvent("ad", "randombox", 1);
        }
    }
}
