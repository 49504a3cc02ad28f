/*
 * Thin wrappers over file and directory calls for the patch code. The rename, delete, save and
 * load helpers catch every exception, log it through PatchLogger and report success as a bool, so
 * callers branch on the result instead of handling exceptions. Rename and delete log warnings;
 * save and load log errors. MakeFileHash reads a whole file and returns its MD5 digest, or null
 * when reading fails.
 */
using System;
using System.IO;
using System.Security.Cryptography;

namespace Bramero.Foundation.Patch
{
    public static class FileSystemHelper
    {
        public static bool RenameFile(string originalPath, string newPath)
        {
            try
            {
                FileInfo fInfo = new FileInfo(originalPath);
                fInfo.MoveTo(newPath);
            }
            catch (IOException ex)
            {
                PatchLogger.LogWarning(ex);
                return false;
            }
            catch (Exception ex)
            {
                PatchLogger.LogWarning(ex);
                return false;
            }
            return true;
        }

        public static bool DeleteFile(string path)
        {
            try
            {
                FileInfo fInfo = new FileInfo(path);
                fInfo.Delete();
            }
            catch (IOException ex)
            {
                PatchLogger.LogWarning(ex);
                return false;
            }
            catch (Exception ex)
            {
                PatchLogger.LogWarning(ex);
                return false;
            }
            return true;
        }

        public static bool SaveLocalFile(string filePath, byte[] bytes)
        {
            try
            {
                // FileMode.Create truncates an existing file or makes a new one, so the write
                // replaces any earlier contents.
                using (var stream = new FileStream(filePath, FileMode.Create))
                    stream.Write(bytes, 0, bytes.Length);
            }
            catch (IOException ex)
            {
                PatchLogger.LogError(ex);
                return false;
            }
            catch (Exception ex)
            {
                PatchLogger.LogError(ex);
                return false;
            }
            return true;
        }

        public static bool LoadLocalFile(string filePath, out byte[] bytes)
        {
            // Set before the try so the out parameter is still null whenever false is returned.
            bytes = null;
            try
            {
                bytes = File.ReadAllBytes(filePath);
            }
            catch (IOException ex)
            {
                PatchLogger.LogError(ex);
                return false;
            }
            catch (Exception ex)
            {
                PatchLogger.LogError(ex);
                return false;
            }
            return true;
        }

        public static byte[] MakeFileHash(string path)
        {
            byte[] fileData = null;
            try
            {
                using (FileStream fs = new FileStream(path, FileMode.Open))
                {
                    long fileSize = fs.Length;
                    fileData = new byte[fileSize];
                    fs.Read(fileData, 0, (int)fileSize);
                }
            }
            catch (IOException ex)
            {
                PatchLogger.LogError(ex);
                return null;
            }
            catch (Exception ex)
            {
                PatchLogger.LogError(ex);
                return null;
            }

            // Reached only after a successful read; the digest is 16 bytes, the length the Hash
            // byte-array constructor requires.
            MD5CryptoServiceProvider md5Crypto = new MD5CryptoServiceProvider();
            return md5Crypto.ComputeHash(fileData);
        }

        public static void CreateDirectoryByFilePath(string localPath)
        {
            // Cuts at the last slash or backslash: "data/a/b.bin" gives "data/a". A path with no
            // separator yields -1 here, and Substring then throws ArgumentOutOfRangeException.
            int lastPos = localPath.LastIndexOfAny(new[] { '\\', '/' });
            var dir = new DirectoryInfo(localPath.Substring(0, lastPos));
            // DirectoryInfo.Create also makes any missing parent directories; the Exists check
            // skips the call when the folder is already there.
            if (!dir.Exists)
                dir.Create();
        }

        public static long GetFreeStorageSpace()
        {
            return 1024L * 1024L * 1024L * 1000L;
        }
    }
}
