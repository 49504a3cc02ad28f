// Stand-in for the Firebase SDK (FirebaseApp, DependencyStatus, Analytics, Crashlytics), the
// members FirebaseManager and the game's Firebase analytics tool call. A plain stand-in: there is
// no Firebase service to report to, so each call writes a line to the console through
// UnityEngine.Debug.Log, and the dependency check answers that everything is available.
using System;
using System.Threading.Tasks;
using UnityEngine;

namespace Firebase
{
    public enum DependencyStatus
    {
        Available,
        UnavailableOther,
    }

    public class FirebaseApp
    {
        static readonly object gate = new object();
        static FirebaseApp defaultInstance;

        FirebaseApp()
        {
        }

        public static Task<DependencyStatus> CheckAndFixDependenciesAsync()
        {
            Debug.Log("Firebase: CheckAndFixDependenciesAsync -> Available");
            return Task.FromResult(DependencyStatus.Available);
        }

        public static FirebaseApp DefaultInstance
        {
            get
            {
                lock (gate)
                {
                    if (defaultInstance == null)
                    {
                        defaultInstance = new FirebaseApp();
                        Debug.Log("Firebase: default app created");
                    }
                    return defaultInstance;
                }
            }
        }

        /// <summary>Whether the default app exists (Crashlytics counts as started from then on).</summary>
        internal static bool Created
        {
            get
            {
                lock (gate)
                {
                    return defaultInstance != null;
                }
            }
        }
    }
}

namespace Firebase.Analytics
{
    /// <summary>
    /// SetAnalyticsCollectionEnabled, SetMinimumSessionDuration and SetSessionTimeoutDuration are
    /// FirebaseManager's; SetUserId, SetUserProperty, SetCurrentScreen and the LogEvent overloads
    /// are for the game's Firebase analytics tool (an AnalyticsInterface).
    /// </summary>
    public static class FirebaseAnalytics
    {
        static volatile bool collectionEnabled = true;

        public static void SetAnalyticsCollectionEnabled(bool enabled)
        {
            collectionEnabled = enabled;
            Debug.Log("Firebase Analytics: collection enabled " + enabled);
        }

        public static void SetMinimumSessionDuration(TimeSpan timeSpan)
        {
            Debug.Log("Firebase Analytics: minimum session duration " + timeSpan);
        }

        public static void SetSessionTimeoutDuration(TimeSpan timeSpan)
        {
            Debug.Log("Firebase Analytics: session timeout duration " + timeSpan);
        }

        public static void SetUserId(string userId)
        {
            Write("user id " + userId);
        }

        public static void SetUserProperty(string name, string property)
        {
            Write("user property " + name + " = " + property);
        }

        public static void SetCurrentScreen(string screenName, string screenClass)
        {
            Write("screen " + screenName + " (" + screenClass + ")");
        }

        public static void LogEvent(string name)
        {
            Write("event " + name);
        }

        public static void LogEvent(string name, string parameterName, string parameterValue)
        {
            Write("event " + name + " " + parameterName + " = " + parameterValue);
        }

        public static void LogEvent(string name, string parameterName, int parameterValue)
        {
            Write("event " + name + " " + parameterName + " = " + parameterValue);
        }

        public static void LogEvent(string name, string parameterName, long parameterValue)
        {
            Write("event " + name + " " + parameterName + " = " + parameterValue);
        }

        public static void LogEvent(string name, string parameterName, double parameterValue)
        {
            Write("event " + name + " " + parameterName + " = " + parameterValue);
        }

        /// <summary>While collection is off, nothing would be sent: the line says so.</summary>
        static void Write(string what)
        {
            Debug.Log("Firebase Analytics: " + what + (collectionEnabled ? "" : " (collection disabled, not sent)"));
        }
    }
}

namespace Firebase.Crashlytics
{
    public static class Crashlytics
    {
        public static void SetUserId(string identifier)
        {
            Debug.Log("Firebase Crashlytics: user id " + identifier);
        }

        /// <summary>
        /// FirebaseManager.IsCrashlyticsInitialized finds this by name through reflection: the static
        /// _impl and its IsSDKInitialized().
        /// </summary>
        class PlatformAccessor
        {
            static readonly Impl _impl = new Impl();
        }

        class Impl
        {
            public bool IsSDKInitialized()
            {
                return FirebaseApp.Created;
            }
        }
    }
}
