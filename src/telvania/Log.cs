/*
 * An analytics sink interface plus a static class of string names for the categories, events,
 * actions, screens and parameters passed to it. Each name is a const, so its value is copied into
 * calling code at compile time, and changing it means rebuilding the callers.
 */
using UnityEngine;

namespace telvania
{
    // AnalyticsInterface folder에 log를 남기는 것은 iOS Firebase에는 해당되지 않음
    public interface AnalyticsInterface
    {
        void SetUserId(string userId);
        void SetUserProperty(string name, string property);

        // screen name을 settings로 넘어가는 screen class가 바뀌는 것까지 아래와 같이 일괄 관리해준다.
        void LogScreen(string screenName, string screenClass = "");
        void LogEvent(string name);

        /// <summary>
        /// Each overload carries one parameter name and one value, and the value's static type
        /// picks the overload, so an int argument binds to the int version rather than the long
        /// one.
        /// </summary>
        void LogEvent(string name, string parameterName, string parameterValue);
        void LogEvent(string name, string parameterName, int parameterValue);
        void LogEvent(string name, string parameterName, long parameterValue);
        void LogEvent(string name, string parameterName, double parameterValue);
    }

    public static class Log
    {
        // Category는 추후 기획에서 분석을 따로 하기 위한 방법으로 구분 해 두어야 한다. (Base에 있는게 매핑보다 먼저 되는 듯)
        public const string Category_InGame = "InGame";
        public const string Category_OutGame = "OutGame";
        public const string Category_AD = "AD";
        public const string Category_DeviceModel = "DeviceModel";

		// 광고관련 (보상형 광고/OfferWall/Interstitial/Banner)
		public const string Event_Rewarded_Video = "Rewarded_Video";
		public const string Event_Offer_Wall = "Offer_Wall";
		public const string Event_Interstitial = "Interstitial";
		public const string Event_Banner = "Banner";
		public const string Action_AD_Start = "Start";
		public const string Action_AD_Complete = "Complete";
		public const string Action_AD_Cancel = "Cancel";

		// 구매
		public const string Event_CP = "CP";
		public const string Event_GP = "GP";
		public const string Event_MP = "MP";

		// Screen Name
		public const string Screen_Main = "Main";
		public const string Screen_Splash = "Splash";
		public const string Screen_Title = "Title";
		public const string Screen_Patch = "Patch";
		public const string Screen_OutGame = "OutGame";
		/// <summary>
		/// Screen_InGame and Screen_OutGame hold the same strings as Category_InGame and
		/// Category_OutGame, but they are separate constants and can diverge.
		/// </summary>
		public const string Screen_InGame = "InGame";

		// === 신규 키값 ====
		public const string Event_user_level = "user_level";
		public const string Event_level_up = "level_up";
		public const string Event_click_category = "click_category";
		public const string Event_attain = "attain";
		public const string Event_attain_object = "attain_object";
		public const string Event_attain_dress = "attain_dress";
		/// <summary>
		/// Event_ad holds lowercase ad, a different string from Category_AD's value.
		/// </summary>
		public const string Event_ad = "ad";
		public const string Param_Level = "level";

		public const string Param_Skill1 = "skill1";
		public const string Param_Skill2 = "skill2";
		public const string Param_Skill3 = "skill3";

		public const string Param_Girl = "girl";	//click_category
		public const string Param_Object = "object";	//click_category
		public const string Param_Dress = "dress";	//click_category
		public const string Param_Shop = "shop";	//click_category

		public const string Param_charge_heart = "charge_heart";	//attain
		public const string Param_charge_gem = "charge_gem"; //attain

		public const string Param_randombox = "randombox";
    }
}
