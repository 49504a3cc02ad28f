/*
 * Sets up Firebase when this component starts. It reads the device identifier and asks Firebase to
 * check its dependencies. Only if the check reports Available does it register a Firebase
 * analytics tool with the shared analytics manager, push the device id as the user id to analytics
 * and Crashlytics, and set session timing. firebaseInitialized turns true only after all of those
 * steps finish. IsCrashlyticsInitialized separately uses reflection to ask the Crashlytics SDK
 * whether it has initialised.
 */
using System.Reflection;
using UnityEngine;
using Firebase;
using Firebase.Analytics;
using Firebase.Crashlytics;

namespace telvania
{
    public class FirebaseManager : MonoBehaviour
    {
        const int kMaxLogSize = 16382;

        protected bool firebaseInitialized = false;

        private DependencyStatus dependencyStatus = DependencyStatus.UnavailableOther;

        protected string m_strUserID = string.Empty;
        // The analytics manager outlives this scene object, so it gets the Firebase tool only once.
        static AnalyticsManagerMELRATRA s_analyticsWithTool;
        void Start()
        {
            Initialize();

            AddEvent();
        }

        void Initialize()
        {
            // The device identifier serves as the user id for both analytics and Crashlytics.
            m_strUserID = SystemInfo.deviceUniqueIdentifier;

            FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(task =>
            {
                dependencyStatus = task.Result;
                // Any status other than Available leaves Firebase unconfigured and
                // firebaseInitialized false.
                if (dependencyStatus == DependencyStatus.Available)
                {
                    InitializeFirebase();
                }
                // Run on the caller's (main) thread when the check is already done: the
                // initialisation creates the analytics manager's object.
            }, System.Threading.Tasks.TaskContinuationOptions.ExecuteSynchronously);
        }

        void InitializeFirebase()
        {
            FirebaseAnalytics.SetAnalyticsCollectionEnabled(true);

            // Comparing against the static field adds the tool once per analytics manager
            // instance. If the manager object were replaced, the new one would get its own tool.
            if (s_analyticsWithTool != MELRATRA.Analytics)
                (s_analyticsWithTool = MELRATRA.Analytics).AddTool(new FirebaseAnalyticsTool());

            // Set a User ID for use in subsequent event data. May be set to null.
            MELRATRA.Analytics.SetUserId(m_strUserID);

            // Sessions shorter than 10 seconds are not counted, and 30 minutes of inactivity ends
            // a session.
            FirebaseAnalytics.SetMinimumSessionDuration(new System.TimeSpan(0, 0, 10));
            FirebaseAnalytics.SetSessionTimeoutDuration(new System.TimeSpan(0, 30, 0));

            //firebase 초기화
            Firebase.FirebaseApp app = Firebase.FirebaseApp.DefaultInstance;

            SetUserID_Crashlytics(m_strUserID);

            // Firebase 초기화 끝
            firebaseInitialized = true;

        }

        void AddEvent()
        {

        }

        void RemoveEvent()
        {

        }


        void SetUserID_Crashlytics(string id)
        {
            // Null or empty ids are skipped, so Crashlytics is not called with them.
            if (string.IsNullOrEmpty(id))
                return;

            Crashlytics.SetUserId(id);
        }

        void Test()
        {
            TestThrowException();
        }

        void TestThrowException()
        {
            throw new System.Exception("test exception please ignore");
        }

        public bool IsCrashlyticsInitialized()
        {
            Assembly crashlyticsAssembly = typeof(Firebase.Crashlytics.Crashlytics).Assembly;
            // Reads the private static _impl field of the nested PlatformAccessor type and calls
            // its IsSDKInitialized method. A null field is reported by throwing
            // NullReferenceException rather than by returning false.
            var type = crashlyticsAssembly.GetType("Firebase.Crashlytics.Crashlytics+PlatformAccessor");
            var instanceMember = type.GetField("_impl", BindingFlags.NonPublic | BindingFlags.Static);
            var instanceObject = instanceMember.GetValue(null);
            if (instanceObject == null)
                throw new System.NullReferenceException("Cannot find Firebase.Crashlytics.Crashlytics+PlatformAccessor._impl via reflection");
            var sdkInitMethod = instanceObject.GetType().GetMethod("IsSDKInitialized");
            return (bool)sdkInitMethod.Invoke(instanceObject, null);
        }
    }
}
