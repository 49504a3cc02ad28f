using System;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;

namespace Bramero.Foundation.FileSystem
{
    public static class UriFileSystem
    {
        /// <summary>
        /// Never throws. Unsupported schemes, missing files, and I/O failures are all swallowed by
        /// the empty catch.
        /// </summary>
        public static void Delete(string path)
        {
            const string kFilePrefix = "file://";

            try
            {
                if (path.StartsWith(kFilePrefix))
                {
                    var uri = new LocalUri(path);
                    File.Delete(uri.LocalPath);
                }
                else if (path.Contains("://") == false)
                {
                    File.Delete(path);
                }
                else
                {
                    throw new NotSupportedException();
                }
            }
            catch (Exception)
            {
            }
        }

        public static bool Exists(string path)
        {
            const string kFilePrefix = "file://";

            if (path.StartsWith(kFilePrefix))
            {
                var uri = new LocalUri(path);
                return File.Exists(uri.LocalPath);
            }
            else
            {
                // Any other scheme, such as http, reports false without trying the network.
                return (path.Contains("://") == false) && File.Exists(path);
            }
        }
    }

    public static class VirtualFileSystem
    {
        const string kFileProtocolString = "file://";
        
        public static bool FileExists(string uriString)
        {
            if (uriString.StartsWith(kFileProtocolString))
            {
                var uri = new Uri(uriString);
                return File.Exists(uri.LocalPath);
            }
            else
            {
                return File.Exists(uriString);
            }
        }
        
        /// <summary>
        /// Returns null when the file does not exist. Read errors from File.ReadAllBytes still
        /// propagate to the caller.
        /// </summary>
        public static byte[] LoadFileBytesFromUri(string uriString)
        {
            if (uriString.StartsWith(kFileProtocolString))
            {
                var uri = new Uri(uriString);
                {
                    var localPath = uri.LocalPath;

                    if (File.Exists(localPath))
                    {
                        return File.ReadAllBytes(localPath);
                    }
                }
            }
            else 
            {
                if (File.Exists(uriString))
                {
                    return File.ReadAllBytes(uriString);
                }
            }

            return null;
        }


        /// <summary>
        /// Returns an open read-only FileStream that the caller must dispose, or null when the file
        /// is missing.
        /// </summary>
        public static Stream CreateFileStreamFromUri(string uriString)
        {
            if (uriString.StartsWith(kFileProtocolString))
            {
                var uri = new Uri(uriString);
                {
                    var localPath = uri.LocalPath;

                    if (File.Exists(localPath))
                    {
                        return new FileStream(localPath, FileMode.Open, FileAccess.Read);
                    }
                }
            }
            else
            {
                if (File.Exists(uriString))
                {
                    return new FileStream(uriString, FileMode.Open, FileAccess.Read);
                }
            }

            return null;
        }
    }
}
