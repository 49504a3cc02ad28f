using UnityEngine;

public static class AndroidUtil
{
    /// <summary>
    /// Android API levels: 19 is KitKat, and 23 is Marshmallow, the first level with runtime
    /// permissions. 0 matches PackageManager.PERMISSION_GRANTED.
    /// </summary>
    const int VERSION_CODE_K = 19;
    const int VERSION_CODE_M = 23;
    const int PERMISSION_GRANTED = 0;
    #region 내부 ROM, 외부 ROM 경로 //====================================================
    /// <summary>
    /// null means the path has not been read yet. For external paths it also means storage was
    /// unusable, and those are retried on the next access.
    /// </summary>
    static string _internalFilesPath = null;
    static string _internalCachePath = null;
    static string _externalFilesPath = null;
    static string _externalCachePath = null;

    /// <summary>
    /// 0 means not read yet. A real level is never 0, so the value is read over JNI only once.
    /// </summary>
    static int _apiLevel = 0;
    static int _targetSdkVersion = 0;

    public static int apiLevel
    {
        get
        {
            if (_apiLevel == 0)
            {
                using (AndroidJavaClass clazz = new AndroidJavaClass("android.os.Build$VERSION"))
                {
                    _apiLevel = clazz.GetStatic<int>("SDK_INT");
                }
            }
            return _apiLevel;
        }
    }

    public static int targetSdkVersion
    {
        get
        {
            // Read from the current activity's ApplicationInfo. It stays cached once the value is
            // non-zero.
            if (_targetSdkVersion == 0)
            {
                processActivity(activity =>
                {
                    using (AndroidJavaObject appInfo = activity.Call<AndroidJavaObject>("getApplicationInfo"))
                    {
                        _targetSdkVersion = appInfo.Get<int>("targetSdkVersion");
                    }
                });
            }
            return _targetSdkVersion;
        }
    }

    /// <summary>
    /// 외부 저장소의 Root, [Android/data/...] 같은 앱 전용 경로 말고 외부 저장소 Root 경로에 write 가능한지 여부 체크.
    /// </summary>
    public static bool writeableExternalStorage
    {
        // From API 19 this returns true without checking mount state or permission. Below 19,
        // storage must be "mounted" and WRITE_EXTERNAL_STORAGE must be granted.
        get
        {
            //Android Kitkat 버전 이상에서 파일 생성이 가능하고 외부 저장소의 경우 READ_EXTERNAL_STORAGE 권한은 요청하지 않아도 됨..
            if (AndroidUtil.apiLevel < AndroidUtil.VERSION_CODE_K)
            {
                //kitkat 이하 폰에서 external storage의 접근이 가능한지 체크 합니다.
                //external storage에 접근할 수 없을 경우엔 internel storage를 사용합니다.
                //external storage를 사용할 경우 WRITE_EXTERNAL_STORAGE에 대한 PERMISSION을 얻어야 합니다.
                if ((AndroidExternalStorageState.MEDIA_MOUNTED == getExternalStorageState()) && checkSelfPermission(AndroidPermission.WRITE_EXTERNAL_STORAGE))
                {
                    return true;
                }
            }
            else
            {
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// 외부 저장소의 Root, [Android/data/...] 같은 앱 전용 경로 말고 외부 저장소 Root 경로에 read 가능한지 여부 체크.
    /// </summary>
    public static bool readableExternalStorage
    {
        // Below 19 this also accepts "mounted_ro", but it still needs WRITE_EXTERNAL_STORAGE,
        // which covers reading on those levels.
        get
        {
            //Android Kitkat 버전 이상에서 파일 생성이 가능하고 외부 저장소의 경우 READ_EXTERNAL_STORAGE 권한은 요청하지 않아도 됨..
            if (AndroidUtil.apiLevel < VERSION_CODE_K)
            {
                string status = getExternalStorageState();
                if ((AndroidExternalStorageState.MEDIA_MOUNTED == status) || (AndroidExternalStorageState.MEDIA_MOUNTED_READ_ONLY == status))
                {
                    // kitkat 이하 버전은 WRITE_EXTERNAL_STORAGE 권한 체크가 READ에 대한 권한 체크까지 포함함.
                    if (checkSelfPermission(AndroidPermission.WRITE_EXTERNAL_STORAGE))
                    {
                        return true;
                    }
                }
            }
            else
            {
                return true;
            }
            return false;
        }
    }

    #region internalFilesPath

    /// <summary>
    /// 내부 저장소 안의, ex) '...files'
    /// </summary>
    public static string internalFilesPath
    {
        get
        {
            if (_internalFilesPath == null)
            {
                _internalFilesPath = getPath(activity => activity.Call<AndroidJavaObject>("getFilesDir"));
            }

            return _internalFilesPath;
        }
    }
    #endregion

    #region internalCachePath

    /// <summary>
    /// 내부 저장소 안의, ex) '.../cache'
    /// </summary>
    public static string internalCachePath
    {
        get
        {
            if (_internalCachePath == null)
            {
                _internalCachePath = getPath(activity => activity.Call<AndroidJavaObject>("getCacheDir"));
            }

            return _internalCachePath;
        }
    }
    #endregion

    #region externalFilesPath

    /// <summary>
    /// 외부 저장소 안의, ex) '.../Android/data/$(PackageName)/files/'
    /// </summary>
    public static string externalFilesPath
    {
        get
        {
            // Queried only while writeableExternalStorage holds. Otherwise this returns null and
            // checks again on the next access.
            if ((_externalFilesPath == null) && writeableExternalStorage)
            {
                _externalFilesPath = getPath(activity => activity.Call<AndroidJavaObject>("getExternalFilesDir", (object[])null));
            }

            return _externalFilesPath;
        }
    }

    #endregion

    #region externalCachePath

    /// <summary>
    /// 외부 저장소 안의, ex) '.../Android/data/$(PackageName)/cache/'
    /// </summary>
    public static string externalCachePath
    {
        get
        {
            if ((_externalCachePath == null) && writeableExternalStorage)
            {
                _externalCachePath = getPath(activity => activity.Call<AndroidJavaObject>("getExternalCacheDir"));
            }

            return _externalCachePath;
        }
    }

    #endregion
    #endregion


    #region 유틸 함수 //=================================

    /// <summary>
    /// android.os.Environment#getExternalStorageState().
    /// </summary>
    /// <returns>The external storage state.</returns>
    public static string getExternalStorageState()
    {
        using (AndroidJavaClass clazz = new AndroidJavaClass("android.os.Environment"))
        {
            return clazz.CallStatic<string>("getExternalStorageState");
        }
    }

    /// <summary>
    /// Current activity의 작업.
    /// </summary>
    /// <param name="func">activity 작업 로직</param>
    private static void processActivity(System.Action<AndroidJavaObject> func)
    {
        // The Java references to UnityPlayer and the activity are disposed once func returns, so
        // func must not keep the activity.
        using (AndroidJavaClass clazz = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using (AndroidJavaObject activity = clazz.GetStatic<AndroidJavaObject>("currentActivity"))
        {
            func(activity);
        }
    }

    /// <summary>
    /// Returns null when func yields no File. getAbsolutePath is called only on a non-null File,
    /// and its result leaves the lambda through the captured local.
    /// </summary>
    private static string getPath(System.Func<AndroidJavaObject, AndroidJavaObject> func)
    {
        string path = null;
        processActivity(activity =>
        {
            using (var file = func(activity))
            {
                if (file != null)
                {
                    path = file.Call<string>("getAbsolutePath");
                }
            }
        });

        return path;
    }

    /// <summary>
    /// 권한이 허용되어 있는지 체크
    /// </summary>
    public static bool checkSelfPermission(AndroidPermission permission)
    {
        // The Android name is built from the enum member name, e.g.
        // "android.permission.WRITE_EXTERNAL_STORAGE". Enum members must therefore match Android's
        // spelling.
        return AndroidUtil.checkSelfPermission("android.permission." + permission.ToString());
    }

    /// <summary>
    /// 권한이 허용되어 있는지 체크
    /// </summary>
    public static bool checkSelfPermission(string permission)
    {
        bool result = false;
        // Context.checkSelfPermission exists from API 23. Earlier levels ask PackageManager about
        // this package, where permissions are fixed at install.
        if (AndroidUtil.apiLevel >= AndroidUtil.VERSION_CODE_M)
        {
            processActivity(activity =>
            {
                result = (activity.Call<int>("checkSelfPermission", permission) == AndroidUtil.PERMISSION_GRANTED);
            });
        }
        //API Level 23 되기 전 버전의 경우 최초에 한번에 권한 체크.
        else
        {
            processActivity(activity =>
            {
                using (AndroidJavaObject pm = activity.Call<AndroidJavaObject>("getPackageManager"))
                {
                    result = pm.Call<int>("checkPermission", permission, Application.identifier) == AndroidUtil.PERMISSION_GRANTED;
                }
            });
        }

        // Stays false unless the check returns PERMISSION_GRANTED.
        return result;
    }
    #endregion
}
