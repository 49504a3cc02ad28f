/*
 * Builds the file-system and URL paths the game reads from and writes to. Each path is derived
 * from Unity's Application path properties and joined with forward slashes or Path.Combine. Every
 * call recomputes the string, and nothing is cached.
 */
using System.IO;
using UnityEngine;

namespace telvania
{
    public static class GgPath
    {
        public static readonly string m_strResourcesTable = "ResourcesTable.json";
        
        public static readonly string m_strBundleIncludeTable = "BundleIncludeTable.json";

        public static string GetPathOfAssets()
        {
            return Application.dataPath;
        }

        public static string GetPathOfResources()
        {
            return string.Format("{0}/{1}", GetPathOfAssets(), "Resources");
        }

        public static string GetPathOfLocalAssetBundle()
        {
            return string.Format("{0}/{1}", GetPathOfAssets(), "Resources AssetBundle");
        }

        public static string GetPathOfLocalAssetBundle(string strFileName)
        {
            return string.Format("{0}/{1}", GetPathOfLocalAssetBundle(), strFileName);
        }

        public static string GetPathOfTable()
        {
            return string.Format("{0}/{1}", GetPathOfAssets(), "Table");
        }

        /// <summary>
        /// 경로 가져오기
        /// <para>경로 : /data/Assets 단말기 내부 어플리케이션 경로, 읽기 전용</para>
        /// </summary>
        /// <returns></returns>
        public static string GetPathOfStreamingAssets()
        {
            return Application.streamingAssetsPath;
        }

        public static string GetPathOfLocalStreamingAssets(string _strRelativePath = "")
        {
            string strFullPath = string.Empty;

            strFullPath = GgUtil.Format("{0}{1}{2}/{3}", "jar:file://", GetPathOfAssets(), "!/assets", _strRelativePath);

            return strFullPath;
        }

        public static string GetPathOfJson()
        {
            return string.Format("{0}/JSons", GetPathOfStreamingAssets());
        }

        public static string GetPathOfJson(string strFileName)
        {
            return string.Format("{0}/{1}", GetPathOfJson(), strFileName);
        }

        /// <summary>
        /// 경로 가져오기
        /// <para>경로 : /data/data/Application.identifier 유저 데이터가 저장되는 경로, 읽기 및 쓰기</para>
        /// </summary>
        /// <returns></returns>
        public static string GetPathOfPersistentDataPath()
        {
            return Application.persistentDataPath;
        }

        public static string PathForDocumentsFile(string filename)
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                // On iOS, dataPath ends in "/Data" inside the .app bundle. Dropping its last 5
                // characters and then the last path segment reaches the app's sandbox folder. For
                // example, ".../Sandbox/Game.app/Data" becomes ".../Sandbox", and the file lands
                // in ".../Sandbox/Documents".
                string path = Application.dataPath.Substring(0, Application.dataPath.Length - 5);
                path = path.Substring(0, path.LastIndexOf('/'));
                return Path.Combine(Path.Combine(path, "Documents"), filename);
            }
            else if (Application.platform == RuntimePlatform.Android)
            {
                string path = Application.persistentDataPath;
                // Takes the parent of persistentDataPath and appends "files". For example,
                // ".../pkg/files" leads back to ".../pkg/files/filename".
                path = path.Substring(0, path.LastIndexOf('/'));
                return Path.Combine(Path.Combine(path, "files"), filename);
            }
            else
            {
                string path = Application.dataPath;
                // Other platforms use the parent folder of dataPath, which in the Editor is the
                // project folder.
                path = path.Substring(0, path.LastIndexOf('/'));
                return Path.Combine(path, filename);
            }
        }

        public static string GetPathOfUserData()
        {
            return string.Format("{0}/{1}", GetPathOfPersistentDataPath(), "UserData");
        }
    }
}
