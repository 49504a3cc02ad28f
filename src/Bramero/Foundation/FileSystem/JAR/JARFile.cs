/*
 * Reads assets and checks that they exist through a Java accessor class on Android. Reads are
 * routed to an OBB expansion file when streaming assets live in one, and to the APK otherwise. The
 * routing is decided once, in the static constructor. The Java class handle is shared by all
 * calls.
 */
using UnityEngine;

namespace Bramero.Foundation.FileSystem.JAR
{
    public static class JARFile
    {
        private static bool hasObb;
        private static AndroidJavaObject assets;

        static JARFile()
        {
            string path = Application.streamingAssetsPath;
            // Treats streaming assets as living in an expansion file when the path ends with
            // ".obb!/assets".
            if (path.Substring(path.Length - ".obb!/assets".Length) == ".obb!/assets")
            {
                hasObb = true;
            }
            else
            {
                hasObb = false;
            }

            assets = new AndroidJavaClass("com.evtevik.plugins.androidassetaccessor.AndroidAssetAccessor");
        }

        public static byte[] ReadFileFromJar(string path)
        {
            if (hasObb)
            {
                // Asset paths inside the OBB start with "assets/", so the prefix is added here;
                // callers of ReadFileFromObb must add it themselves.
                return ReadFileFromObb("assets/" + path);
            }
            else
            {
                // The using block releases the Java array reference after its contents have been
                // copied into a managed byte array.
                using (var array = assets.CallStatic<AndroidJavaObject>("ReadAssetFromJar", path))
                    return AndroidJNIHelper.ConvertFromJNIArray<byte[]>(array.GetRawObject());
            }
        }

        public static byte[] ReadFileFromObb(string path)
        {
            using (var array = assets.CallStatic<AndroidJavaObject>("ReadAssetFromObb", path))
                return AndroidJNIHelper.ConvertFromJNIArray<byte[]>(array.GetRawObject());
        }

        public static bool CheckFileExistsJar(string path)
        {
            if (hasObb)
            {
                // Uses the same "assets/" prefix rule as ReadFileFromJar.
                return CheckFileExistsObb("assets/" + path);
            }
            else
            {
                return assets.CallStatic<bool>("CheckFileExistsJar", path);
            }
        }

        public static bool CheckFileExistsObb(string path)
        {
            return assets.CallStatic<bool>("CheckFileExistsObb", path);
        }
    }
}
