/*
 * Implements AnalyticsInterface by handing each call, with its arguments unchanged, to the
 * matching static FirebaseAnalytics method; the class keeps no state of its own, so its methods
 * can be called in any order.
 */
using Firebase.Analytics;

namespace telvania
{
    /// <summary>
    /// Analytics tool that hands every call to Firebase Analytics.
    /// </summary>
    public class FirebaseAnalyticsTool : AnalyticsInterface
    {
        public void SetUserId(string userId)
        {
            FirebaseAnalytics.SetUserId(userId);
        }

        public void SetUserProperty(string name, string property)
        {
            FirebaseAnalytics.SetUserProperty(name, property);
        }

        /// <summary>
        /// screenClass defaults to an empty string, not null, and is passed on as is; this is the
        /// one method whose Firebase call has another name, SetCurrentScreen.
        /// </summary>
        public void LogScreen(string screenName, string screenClass = "")
        {
            FirebaseAnalytics.SetCurrentScreen(screenName, screenClass);
        }

        public void LogEvent(string name)
        {
            FirebaseAnalytics.LogEvent(name);
        }

        /// <summary>
        /// C# picks among these typed overloads at compile time by the value's type, so an int
        /// argument reaches Firebase's int overload rather than being widened to long or double.
        /// </summary>
        public void LogEvent(string name, string parameterName, string parameterValue)
        {
            FirebaseAnalytics.LogEvent(name, parameterName, parameterValue);
        }

        public void LogEvent(string name, string parameterName, int parameterValue)
        {
            FirebaseAnalytics.LogEvent(name, parameterName, parameterValue);
        }

        public void LogEvent(string name, string parameterName, long parameterValue)
        {
            FirebaseAnalytics.LogEvent(name, parameterName, parameterValue);
        }

        public void LogEvent(string name, string parameterName, double parameterValue)
        {
            FirebaseAnalytics.LogEvent(name, parameterName, parameterValue);
        }
    }
}
