/*
 * Loads files into memory as coroutines and reports each result through a completion callback; a
 * null Bytes marks failure. Local reads on Android go through UnityWebRequest, and on other
 * platforms through VirtualFileSystem. Remote downloads use no-cache headers and hand the request
 * object to the callback. SaveLocalFile writes bytes to disk and reports success as a bool.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;
using Bramero.Foundation.FileSystem;

namespace Bramero.Foundation.Patch
{
    public class WebDownloader
    {
        public class LoadedFileEntry
        {
            public string Path;
            public string LocalPath;
            public byte[] Bytes;
        }

        public class LoadedWebFileEntry : LoadedFileEntry
        {
            /// <summary>
            /// The request behind a download. DownloadFileToMemory does not dispose it, so the
            /// callback receives ownership.
            /// </summary>
            public UnityWebRequest WWW;
        }

        private string remoteRoot = "";
        public string RemoteRootPath
        {
            get
            {
                return remoteRoot;
            }
            set
            {
                remoteRoot = value;
            }
        }

        /// <summary>
        /// Builds a new dictionary on each access, asking servers and proxies not to serve a cached
        /// copy.
        /// </summary>
        private Dictionary<string, string> NoCacheHeader
        {
            get
            {
                var header = new Dictionary<string, string>();
                header.Add("Cache-Control", "max-age=0, no-cache, no-store");
                header.Add("Pragma", "no-cache");
                return header;
            }
        }

        /// <summary>
        /// Every exit path invokes completionHandler exactly once. A missing file, a failure to
        /// create the request, a network error, or a read exception each yields an entry with null
        /// Bytes.
        /// </summary>
        public IEnumerator LoadLocalFileToMemory(string path, System.Action<LoadedFileEntry> completionHandler)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                UnityWebRequest download = null;

                // check exists
                if (path.Contains("://") == false && File.Exists(path) == false)
                {
                    PatchLogger.LogWarning("File doesn't exist: " + path);
                    if (completionHandler != null)
                    {
                        completionHandler(new LoadedFileEntry
                        {
                            Path = path,
                            LocalPath = path,
                            Bytes = null
                        });
                    }
                    yield return null;
                    yield break;
                }

                bool errorFlag = false;

                try
                {
                    if (path.Contains("://"))
                    {
                        download = new UnityWebRequest(path);
                    }
                    else
                    {
                        download = new UnityWebRequest("file://" + path);
                    }


                    download.downloadHandler = new DownloadHandlerBuffer();
                }
                catch (System.Exception e)
                {
                    PatchLogger.LogError(e);
                    errorFlag = true;
                }

                if (errorFlag)
                {
                    if (completionHandler != null)
                    {
                        completionHandler(new LoadedFileEntry
                        {
                            Path = path,
                            LocalPath = path,
                            Bytes = null
                        });
                    }
                    yield return null;
                    yield break;
                }

                yield return download.SendWebRequest_Unity();

                if (download.IsNetworkError())
                {
                    PatchLogger.LogWarning(download.error);

                    if (completionHandler != null)
                    {
                        completionHandler(new LoadedFileEntry
                        {
                            Path = path,
                            LocalPath = path,
                            Bytes = null
                        });
                    }

                    // The request is disposed after the callback, so the callback must take what
                    // it needs during the call.
                    download.Dispose();
                    yield break;
                }


                if (completionHandler != null)
                {
                    completionHandler(new LoadedFileEntry
                    {
                        Path = path,
                        LocalPath = path,
                        Bytes = download.downloadHandler.data
                    });
                }
                // The data array was already handed out before Dispose, so the callback's Bytes
                // reference stays valid.
                download.Dispose();
            }
            else
            {
                if (!VirtualFileSystem.FileExists(path))
                {
                    PatchLogger.LogWarning("File doesn't exist: " + path);
                    completionHandler?.Invoke(new LoadedFileEntry
                    {
                        Path = path,
                        LocalPath = path,
                        Bytes = null
                    });
                }
                else
                {
                    byte[] bytes = null;
                    try
                    {
                        // This can still return null if the file disappears after the FileExists
                        // check, and that null is passed to the callback as a failure.
                        bytes = VirtualFileSystem.LoadFileBytesFromUri(path);
                    }
                    catch(System.Exception e)
                    {
                        PatchLogger.LogError(e);
                        completionHandler?.Invoke(new LoadedFileEntry
                        {
                            Path = path,
                            LocalPath = path,
                            Bytes = null
                        });
                        yield break;
                    }

                    completionHandler?.Invoke(new LoadedFileEntry
                    {
                        Path = path,
                        LocalPath = path,
                        Bytes = bytes
                    });
                }

                yield return null;
            }
        }

        public IEnumerator DownloadFileToMemory(string remoteFilePath, System.Action<LoadedWebFileEntry> completionHandler)
        {
            string path = string.Format("file:///{0}{1}/{2}", PathHelper.DocumentRootPath, PathHelper.DocumentSubPath, remoteFilePath);

            if (PatchSystem.UsePatchSystem)
            {
                // Plain concatenation, with no separator added. With RemoteRootPath "R/" and
                // "a.bin" the URL is "R/a.bin", so the root must end with a slash.
                path = RemoteRootPath + remoteFilePath;
            }

            UnityWebRequest download = null;

            try
            {
                download = new UnityWebRequest(path);
                download.downloadHandler = new DownloadHandlerBuffer();
                download.SetRequestHeaders(NoCacheHeader);
            }
            catch (System.Exception e)
            {
                PatchLogger.LogError(e);

                if (completionHandler != null)
                {
                    completionHandler(new LoadedWebFileEntry
                    {
                        Path = remoteFilePath,
                        LocalPath = "",
                        Bytes = null,
                        WWW = null
                    });
                }

                yield break;

            }

            yield return download.SendWebRequest_Unity();

            if (download.IsExtError())
            {
                PatchLogger.LogWarning(path + " " + download.GetExtErrorString());

                if (completionHandler != null)
                {
                    completionHandler(new LoadedWebFileEntry
                    {
                        Path = remoteFilePath,
                        LocalPath = "",
                        Bytes = null,
                        WWW = download
                    });
                }

                yield break;
            }

            if (completionHandler != null)
            {
                completionHandler(new LoadedWebFileEntry
                {
                    Path = remoteFilePath,
                    LocalPath = "",
                    Bytes = download.downloadHandler.data,
                    WWW = download
                });
            }
        }

        /// <summary>
        /// FileMode.Create replaces any existing file. Any exception, including one from null
        /// bytes, is logged and returns false.
        /// </summary>
        public bool SaveLocalFile(string filePath, byte[] bytes)
        {
            try
            {
                using (FileStream stream = new FileStream(filePath, FileMode.Create))
                {
                    stream.Write(bytes, 0, bytes.Length);
                }

            }
            catch(IOException e)
            {
                PatchLogger.LogError(e);
                return false;
            }
            catch (System.Exception e)
            {
                PatchLogger.LogError(e);
                return false;
            }

            return true;
        }
    }

}
