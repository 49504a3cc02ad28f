/*
 * Maps relative remote paths to local file paths under a document root chosen by platform, plus a
 * configurable sub-path, always using forward slashes. The root is computed once, cached in
 * docPath, and recomputed after UseLocalData changes.
 */
using System.IO;
using UnityEngine;

namespace Bramero.Foundation.Patch {
    public static class PathHelper {
        private static bool useLocalData = false;

        public static bool UseLocalData {
            get {
                return PathHelper.useLocalData;
            }
            set {
                PathHelper.useLocalData = value;
                // Clearing the cache forces the next DocumentRootPath read to choose between
                // LocalData and ServerData again.
                PathHelper.docPath = "";
            }
        }

        public static string DocumentRootPath {
            get {
                return PathHelper.GetDocumentRootPath();
            }
        }

        private static string docPath = "";

        public static string DocumentSubPath {
            get {
                return documentSubPath;
            }
            set {
                documentSubPath = value;
            }
        }

        /// <summary>
        /// The leading slash lets it be joined to the root by plain concatenation.
        /// </summary>
        private static string documentSubPath = "/ts2_res";

        private static string GetDocumentRootPath() {
            if (PathHelper.docPath.Length > 0)
                return PathHelper.docPath;

            string path;

            if (Application.platform == RuntimePlatform.IPhonePlayer) {
                path = Application.temporaryCachePath;
            } else if (Application.platform == RuntimePlatform.Android) {
                path = Application.persistentDataPath;
            } else {
                path = Application.dataPath;
                // Drops the last segment of dataPath, so "/game/Proj/Assets" becomes "/game/Proj"
                // before LocalData or ServerData is appended.
                path = path.Substring(0, path.LastIndexOf('/'));

                if (PathHelper.useLocalData)
                    path = Path.Combine(path, "LocalData").Replace('\\', '/');
                else
                    path = Path.Combine(path, "ServerData").Replace('\\', '/');
            }

            PathHelper.docPath = path;

            return PathHelper.docPath;
        }

        public static string GetLocalPathForRemoteFile(string remoteFilePath) {
            string path = PathHelper.DocumentRootPath + PathHelper.DocumentSubPath;

            // Path.Combine returns remoteFilePath alone when it is rooted, so callers must pass
            // relative paths.
            path = Path.Combine(path, remoteFilePath);
            path = path.Replace('\\', '/');
            return path;
        }

        public static string GetLocalPathForRemoteFolder(string remoteFolder) {
            return Path.Combine(PathHelper.DocumentRootPath + PathHelper.DocumentSubPath, remoteFolder).Replace('\\', '/');
        }
    }
}
