// Stand-in for Unity's Android bridge (AndroidJavaClass, AndroidJavaObject, AndroidJNIHelper),
// as AndroidUtil, GgUtil, JARFile and the Escape key of YunaRoomSkillSceneConfig call it. A plain
// stand-in of the device: it answers, by Java class and member name, the calls those files make,
// and throws like the real bridge for any other name. The app's folders are created under
// Application.persistentDataPath; the asset plugin reads Application.streamingAssetsPath.
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        /// <summary>The stand-in device's API level and the app's target level.</summary>
        const int SdkInt = 30;
        const int TargetSdkVersion = 30;
        const int PermissionGranted = 0;

        /// <summary>
        /// The stand-in's own record, not Unity API: set when the app asked to move its task to the
        /// background (moveTaskToBack), so a host or test can see it.
        /// </summary>
        public static bool MovedTaskToBack;

        /// <summary>Java class name of this object (or of the class, for AndroidJavaClass).</summary>
        internal readonly string javaClass;
        /// <summary>What the Java object holds: a File's path, a byte[]'s bytes, an Intent's package.</summary>
        internal readonly object value;

        internal AndroidJavaObject(string javaClass, object value)
        {
            this.javaClass = javaClass;
            this.value = value;
        }

        public T Call<T>(string methodName, params object[] args)
        {
            return (T)Invoke(methodName, args);
        }

        public void Call(string methodName, params object[] args)
        {
            Invoke(methodName, args);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return (T)InvokeStatic(methodName, args);
        }

        public T Get<T>(string fieldName)
        {
            switch (javaClass + "." + fieldName)
            {
                case "android.content.pm.ApplicationInfo.targetSdkVersion":
                    return (T)(object)TargetSdkVersion;
            }
            throw new Exception("java.lang.NoSuchFieldError: no field " + fieldName + " in class " + javaClass);
        }

        public T GetStatic<T>(string fieldName)
        {
            switch (javaClass + "." + fieldName)
            {
                case "android.os.Build$VERSION.SDK_INT":
                    return (T)(object)SdkInt;
                case "com.unity3d.player.UnityPlayer.currentActivity":
                    return (T)(object)new AndroidJavaObject("com.unity3d.player.UnityPlayerActivity", null);
            }
            throw new Exception("java.lang.NoSuchFieldError: no static field " + fieldName + " in class " + javaClass);
        }

        /// <summary>
        /// The stand-in's raw pointer is a handle to this object; AndroidJNIHelper releases it when it
        /// converts the array.
        /// </summary>
        public IntPtr GetRawObject()
        {
            return GCHandle.ToIntPtr(GCHandle.Alloc(this));
        }

        public void Dispose()
        {
            // Nothing is held on a Java side to release.
        }

        object Invoke(string methodName, object[] args)
        {
            switch (javaClass + "." + methodName)
            {
                case "com.unity3d.player.UnityPlayerActivity.getFilesDir":
                    return Dir("files");
                case "com.unity3d.player.UnityPlayerActivity.getCacheDir":
                    return Dir("cache");
                case "com.unity3d.player.UnityPlayerActivity.getExternalFilesDir":
                    // getExternalFilesDir(null): the top of the app's external files folder.
                    return Dir("external/files");
                case "com.unity3d.player.UnityPlayerActivity.getExternalCacheDir":
                    return Dir("external/cache");
                case "com.unity3d.player.UnityPlayerActivity.getApplicationInfo":
                    return new AndroidJavaObject("android.content.pm.ApplicationInfo", null);
                case "com.unity3d.player.UnityPlayerActivity.getPackageManager":
                    return new AndroidJavaObject("android.content.pm.PackageManager", null);
                case "com.unity3d.player.UnityPlayerActivity.checkSelfPermission":
                case "android.content.pm.PackageManager.checkPermission":
                    return PermissionGranted;
                case "com.unity3d.player.UnityPlayerActivity.moveTaskToBack":
                    MovedTaskToBack = true;
                    Debug.Log("Android: moveTaskToBack, the app went to the background");
                    return true;
                case "com.unity3d.player.UnityPlayerActivity.startActivity":
                    Debug.Log("Android: startActivity " + ((AndroidJavaObject)args[0]).value);
                    return null;
                case "android.content.pm.PackageManager.getLaunchIntentForPackage":
                    // Only this app is installed on the stand-in device.
                    if ((string)args[0] == Application.identifier)
                    {
                        return new AndroidJavaObject("android.content.Intent", args[0]);
                    }
                    return null;
                case "java.io.File.getAbsolutePath":
                    return value;
            }
            throw new Exception("java.lang.NoSuchMethodError: no method " + methodName + " in class " + javaClass);
        }

        object InvokeStatic(string methodName, object[] args)
        {
            switch (javaClass + "." + methodName)
            {
                case "android.os.Environment.getExternalStorageState":
                    return "mounted";
                case "com.evtevik.plugins.androidassetaccessor.AndroidAssetAccessor.ReadAssetFromJar":
                    return ReadAsset((string)args[0]);
                case "com.evtevik.plugins.androidassetaccessor.AndroidAssetAccessor.ReadAssetFromObb":
                    return ReadAsset(ObbAssetPath((string)args[0]));
                case "com.evtevik.plugins.androidassetaccessor.AndroidAssetAccessor.CheckFileExistsJar":
                    return File.Exists(AssetFile((string)args[0]));
                case "com.evtevik.plugins.androidassetaccessor.AndroidAssetAccessor.CheckFileExistsObb":
                    return File.Exists(AssetFile(ObbAssetPath((string)args[0])));
            }
            throw new Exception("java.lang.NoSuchMethodError: no static method " + methodName + " in class " + javaClass);
        }

        /// <summary>A java.io.File for an app folder under persistentDataPath, created.</summary>
        static AndroidJavaObject Dir(string subPath)
        {
            string path = Path.Combine(Application.persistentDataPath, "android", subPath);
            Directory.CreateDirectory(path);
            return new AndroidJavaObject("java.io.File", Path.GetFullPath(path));
        }

        static string AssetFile(string path)
        {
            return Path.Combine(Application.streamingAssetsPath, path);
        }

        /// <summary>Assets sit in the OBB under "assets/", the folder streamingAssetsPath stands for.</summary>
        static string ObbAssetPath(string path)
        {
            return path.StartsWith("assets/") ? path.Substring("assets/".Length) : path;
        }

        /// <summary>A Java byte[] of the asset, or null when it is not there.</summary>
        static AndroidJavaObject ReadAsset(string path)
        {
            string file = AssetFile(path);
            return File.Exists(file) ? new AndroidJavaObject("[B", File.ReadAllBytes(file)) : null;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
            : base(KnownClass(className), null)
        {
        }

        static string KnownClass(string className)
        {
            switch (className)
            {
                case "android.os.Build$VERSION":
                case "android.os.Environment":
                case "com.unity3d.player.UnityPlayer":
                case "com.evtevik.plugins.androidassetaccessor.AndroidAssetAccessor":
                    return className;
            }
            throw new Exception("java.lang.ClassNotFoundException: " + className);
        }
    }

    public static class AndroidJNIHelper
    {
        public static ArrayType ConvertFromJNIArray<ArrayType>(IntPtr array)
        {
            if (array == IntPtr.Zero)
            {
                return default(ArrayType);
            }
            GCHandle handle = GCHandle.FromIntPtr(array);
            var javaArray = (AndroidJavaObject)handle.Target;
            handle.Free();
            return (ArrayType)javaArray.value;
        }
    }
}
