/*
 * Brings a local folder of downloaded content in line with a remote master list. DoCheckPatchList
 * fetches the LZ4-compressed CSV master list and parses it into newPatchEntries. It takes the
 * local view either from the stored list file or from a scan of the document folder, prunes
 * entries whose files are missing or the wrong size, and splits the difference into changedList
 * and deletedList. DoPatch then downloads changed files in batches of up to five, checking size
 * and MD5 and writing each through a temp file and a rename, before deleting removed files and
 * promoting the saved temp list. Callers set the host and root, call Initialize, run
 * StartCheckPatchList to completion, then StartPatch.
 */
using System.Security.Cryptography;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using System.Collections;
using System;
using Bramero.Data.Json;
using LZ4;
using Bramero.Data.Serialization.Bsv;
using Bramero.Common.Prng;

namespace Bramero.Foundation.Patch {
    public class PatchSystem {
        /// <summary>
        /// When false, CheckMissingEntries prunes nothing, CheckDownloadedFile accepts every file
        /// unchecked, and an empty master list does not stop DoCheckPatchList.
        /// </summary>
        public static bool UsePatchSystem = true;

        public enum ErrorType {
            UnknownReason,
            InsufficientDiskSpace,
            InvalidEntry,
            NetworkError
        }

        public delegate void OnErrorCallback(ErrorType errorType);
        public delegate void OnProgressCallback(float progress);
        public delegate void OnSuccessCallback();

        /// <summary>
        /// MD5 is used both to checksum files found by the disk scan and to verify downloaded or
        /// existing bytes against the list.
        /// </summary>
        private HashAlgorithm hashProvider;
        /// <summary>
        /// The local list, keyed by relative path with forward slashes. DoCheckPatchList replaces
        /// it with the freshly parsed remote list once the comparison is done.
        /// </summary>
        private Dictionary<string, PatchFileEntry> patchEntries;

        public OnErrorCallback OnError;
        public OnSuccessCallback OnSuccess;
        public OnProgressCallback OnProgress;

        /// <summary>
        /// Fixed to "en"; LoadPatchList drops any entry whose Locale tag, once lowercased, is a
        /// different value.
        /// </summary>
        public string CurrentLanguage {
            get {
                return "en";
            }
        }

        private PatchPlatform patchPlatform {
            get {
                return PatchPlatformHelper.GetPatchPlatform(Application.platform);
            }
        }

        /// <summary>
        /// Every platform branch returns the same name, so the platform has no effect on the master
        /// list file.
        /// </summary>
        private string masterFileName {
            get {
                switch (this.patchPlatform) {
                    case PatchPlatform.iOS:
                        return "patch_new.csv";
                    case PatchPlatform.Android:
                        return "patch_new.csv";
                    case PatchPlatform.NotSpecified:
                    default:
                        return "patch_new.csv";
                }
            }
        }

        /// <summary>
        /// Caps both the master list download attempts and the number of failing download batches
        /// in a row that DoPatch allows.
        /// </summary>
        private const int kMaxRetryCount = 3;

        private const string tempExtensionName = ".tmp";
        private const string compressedExtensionName = ".lz4";

        /// <summary>
        /// Each setter rebuilds fullRemotePath, and a null part concatenates as empty. A host "h"
        /// with no root set yet gives "h//".
        /// </summary>
        private string patchHost = null;
        private string remoteRoot = null;
        private string fullRemotePath = null;

        private WebDownloader downloader;
        private Dictionary<string, PatchFileEntry> newPatchEntries;

        private FileEncryptionExtension encryptionExtension;

        /// <summary>
        /// Set together by ComparePatchList inside DoCheckPatchList and null before that, so
        /// PatchSize and DoPatch need a completed check first.
        /// </summary>
        private List<PatchFileEntry> changedList;
        private List<PatchFileEntry> deletedList;
        private string compressedMasterFileName;
        private string patchListFilePath;
        private string tempPatchListFilePath;

        /// <summary>
        /// Total DateTime ticks spent on local work such as hashing, parsing, decompressing and
        /// writing. EndProfile subtracts it from the elapsed time to estimate time spent waiting on
        /// the network.
        /// </summary>
        private long incrmOverheadTicks;
        private long incrmDownloadSize;

        private long beginTick;
        /// <summary>
        /// Number of changed plus deleted entries, and the divisor for every progress fraction
        /// DoPatch reports.
        /// </summary>
        private int maxProgress;

        /// <summary>
        /// Set by DoCheckPatchList on failure and cleared when a master list download yields
        /// entries. DoPatch reports its own failures only through OnError.
        /// </summary>
        private bool error = false;

        public bool Error {
            get {
                return error;
            }
        }

        private HashSet<string> excludeList;

        public WebDownloader WebDownloader {
            get {
                return this.downloader;
            }
        }

        public string FullRemotePath {
            get {
                return this.fullRemotePath;
            }
        }

        /// <summary>
        /// Stays false until a check has found at least one entry to change or delete.
        /// </summary>
        public bool IsPatchRequired {
            get {
                return this.maxProgress > 0;
            }
        }

        /// <summary>
        /// Judged only by whether the stored master list file exists at its local path.
        /// </summary>
        public bool IsFirstTimePatch {
            get {
                return File.Exists(PathHelper.GetLocalPathForRemoteFile(this.masterFileName)) == false;
            }
        }

        /// <summary>
        /// Sums uncompressed sizes, so it is the disk footprint of the changed files rather than
        /// the number of bytes transferred.
        /// </summary>
        public long PatchSize {
            get {
                long patchSize = 0;

                foreach (PatchFileEntry entry in this.changedList) {
                    if (entry.AcquireOnDemand == false)
                        patchSize += entry.FileSize;
                }

                return patchSize;
            }
        }

        public ICollection<string> PatchEntries {
            get {
                return this.patchEntries.Keys;
            }
        }

        private void UpdateFullRemotePath() {
            this.fullRemotePath = this.patchHost + "/" + this.remoteRoot + "/";
        }

        public void SetPatchHost(string host) {
            this.patchHost = host;
            UpdateFullRemotePath();
        }

        public void SetRemoteRoot(string root) {
            this.remoteRoot = root;
            UpdateFullRemotePath();
        }

        /// <summary>
        /// Walks depth-first, handling files before subdirectories. startPath is passed down
        /// unchanged so every relative path is taken from the scan root.
        /// </summary>
        private void Recurse(string startPath, HashSet<PatchFileEntry> entries, DirectoryInfo di) {
            foreach (FileInfo efi in di.GetFiles()) {
                ProcessSingleFile(startPath, entries, efi);
            }

            foreach (DirectoryInfo edi in di.GetDirectories()) {
                Recurse(startPath, entries, edi);
            }
        }

        private void ProcessSingleFile(string startPath, HashSet<PatchFileEntry> entries, FileInfo efi) {
            // Only the lowercased file name is checked, not its path, so names added through
            // AddExcludeList must be lowercase to ever match.
            if (this.excludeList.Contains(efi.Name.ToLower())) {
                return;
            }

            // startPath ends in "/" and its slashes were swapped one for one, so its length still
            // lines up with FullName. For example, root "D:/r/ts2_res/" with file
            // "D:\r\ts2_res\Music\a.ogg" gives "Music/a.ogg".
            string fileRelativePath = efi.FullName.Substring(startPath.Length).Replace('\\', '/');

            // Reads the whole file into memory to hash it, so scan cost grows with total content
            // size.
            Hash checksum = new Hash(this.hashProvider.ComputeHash(File.ReadAllBytes(efi.FullName)));
            entries.Add(new PatchFileEntry {
                FilePath = fileRelativePath,
                Compressed = false,
                FileSize = efi.Length,
                Checksum = checksum
            });
        }

        /// <summary>
        /// Builds patchEntries from what is actually on disk, for when no stored list is used. Each
        /// entry gets the MD5 of the file contents and is marked uncompressed.
        /// </summary>
        private void MakeLocalPatchList() {
            HashSet<PatchFileEntry> entries = new HashSet<PatchFileEntry>();

            string startDir = PathHelper.DocumentRootPath + PathHelper.DocumentSubPath;
            startDir = startDir.Replace('\\', '/');
            startDir += "/";

            DirectoryInfo di = new DirectoryInfo(startDir);

            this.Recurse(startDir, entries, di);

            foreach (PatchFileEntry entry in entries) {
                string platform = "";
                // The platform is the second path segment. For "AssetBundles/Android/ui.bundle",
                // the first '/' is at index 12, so endIndex is 13, the next '/' is at 20, and
                // Substring(13, 7) gives "Android".
                if (entry.FilePath.StartsWith("AssetBundles/")) {
                    string filePath = entry.FilePath;
                    int endIndex = filePath.IndexOf('/') + 1;
                    int indexAfterPlatformName = filePath.IndexOf('/', endIndex);
                    // With no second slash, as in "AssetBundles/manifest", the substring is empty,
                    // matches no case, and the platform is left unset.
                    if (indexAfterPlatformName < 0)
                        indexAfterPlatformName = endIndex;

                    platform = filePath.Substring(endIndex, indexAfterPlatformName - endIndex);
                    switch (platform) {
                        case "Android":
                            entry.Platform = PatchPlatform.Android;
                            break;

                        case "iOS":
                            entry.Platform = PatchPlatform.iOS;
                            break;
                    }
                }

                // Music files are marked on demand, so they are not counted in PatchSize.
                if (entry.FilePath.StartsWith("Music/")) {
                    entry.AcquireOnDemand = true;
                }

                // Dictionary.Add throws if patchEntries already holds the same path, for instance
                // from an earlier load that was not cleared.
                this.patchEntries.Add(entry.FilePath, entry);
            }
        }

        /// <summary>
        /// Parses CSV rows after a header line. The columns are: 0 path, 1 size, 2 checksum, 3
        /// compressed size, 4 compressed checksum, 5 on-demand flag, 6 compressed flag, 7 platform,
        /// and 8 tags as "k=v;k". Rows that fail validation or the platform or locale filter are
        /// dropped without notice.
        /// </summary>
        private void LoadPatchList(byte[] fileBytes, Dictionary<string, PatchFileEntry> entries) {
            using (StreamReader rd = new StreamReader(new MemoryStream(fileBytes))) {
                // Discards the header row.
                rd.ReadLine();
                while (rd.EndOfStream == false) {
                    string[] elements = rd.ReadLine().Split(new char[] {
                        ','
                    });

                    // Blank lines and rows with an empty first field are skipped.
                    if (elements.Length == 0 || elements[0].Length == 0) {
                        continue;
                    }

                    string filePathString = elements[0].Replace('\\', '/');

                    long fileSize = 0;
                    long compressedFileSize = 0;

                    if (elements.Length > 1) {
                        fileSize = elements[1].SafeParseInt();
                    }
                    if (elements.Length > 3) {
                        compressedFileSize = elements[3].SafeParseInt();
                    }

                    bool compressed = false;

                    string platformName = string.Empty;
                    PatchPlatform platform = PatchPlatform.NotSpecified;

                    // The compressed flag is read before validation because the
                    // compressed-checksum length test below depends on it.
                    if (elements.Length > 6) {
                        compressed = elements[6].ParseBoolean();
                    }

                    if (elements.Length > 7) {
                        platformName = elements[7];
                    }

                    if (platformName == "Android") {
                        platform = PatchPlatform.Android;
                    } else if (platformName == "iOS") {
                        platform = PatchPlatform.iOS;
                    }

                    List<PatchFileEntryTag> tag = new List<PatchFileEntryTag>();

                    if (elements.Length >= 9) {
                        // "Locale=EN" gives key Locale and value EN. A bare "beta" gives key beta
                        // with an empty value. "a=b=c" keeps only a and b.
                        string[] tags = elements[8].Split(';');

                        if (tags.Length != 0) {
                            foreach (string tagString in tags) {
                                string keyString;
                                string valueString = string.Empty;

                                string[] keyValue = tagString.Split('=');

                                if (keyValue.Length == 0 || keyValue.Length == 1) {
                                    keyString = tagString;
                                } else {
                                    keyString = keyValue[0];
                                    valueString = keyValue[1];
                                }

                                tag.Add(new PatchFileEntryTag() {
                                    Key = keyString,
                                    Value = valueString
                                });
                            }
                        }
                    }

                    // Accepts a row only if its path stays relative, its checksum column is absent
                    // or 32 characters, and its compressed checksum is 32 characters when the row
                    // is compressed.
                    if (
                        IsRelativeEntryPath(filePathString) &&
                        (elements.Length <= 2 || elements[2].Length == 32) &&
                        (elements.Length <= 4 || compressed == false || elements[4].Length == 32)
                        ) {
                        Hash chksum = null;
                        Hash compressedChecksum = null;

                        // Checksums are read only when there are more than four columns, so
                        // shorter rows get null checksums even though column 2 was length-checked.
                        if (elements.Length > 4) {
                            chksum = new Hash(elements[2]);
                            compressedChecksum = compressed ? new Hash(elements[4]) : null;
                        }

                        bool acquireOnDemand = false;

                        if (elements.Length > 5) {
                            acquireOnDemand = elements[5].ParseBoolean();
                        }

                        // Keeps entries with no platform and entries for the running platform.
                        // Among tags, the last Locale one wins and is lowercased, so "Locale=EN"
                        // passes against "en".
                        if (platform == PatchPlatform.NotSpecified || PatchPlatformHelper.GetPatchPlatform(Application.platform) == platform) {
                            string locale = "";
                            foreach (PatchFileEntryTag t in tag) {
                                if (t.Key == "Locale") {
                                    locale = t.Value.ToLower();
                                }
                            }

                            if (string.IsNullOrEmpty(locale) || this.CurrentLanguage == locale) {
                                // Dictionary.Add throws on a path repeated within one list.
                                entries.Add(filePathString, new PatchFileEntry {
                                    FilePath = filePathString,
                                    Compressed = compressed,
                                    FileSize = fileSize,
                                    Checksum = chksum,
                                    CompressedFileSize = compressedFileSize,
                                    CompressedChecksum = compressedChecksum,
                                    AcquireOnDemand = acquireOnDemand,
                                    Platform = platform,
                                    Tags = tag
                                });
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rejects invalid path characters, rooted paths, and any segment that is ".." after
        /// trimming. So "a/../b" fails, while "a/..b" and "a/ .x" pass. Callers convert backslashes
        /// to '/' before this check.
        /// </summary>
        private static bool IsRelativeEntryPath(string path) {
            if (path.IndexOfAny(Path.GetInvalidPathChars()) >= 0 || Path.IsPathRooted(path)) {
                return false;
            }

            foreach (string segment in path.Split('/')) {
                if (segment.Trim() == "..") {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Removes entries from the local list when they no longer match the disk, so
        /// ComparePatchList treats them as new and downloads them again. Only size is checked here,
        /// not content.
        /// </summary>
        private void CheckMissingEntries(Dictionary<string, PatchFileEntry> entries) {
            if (!UsePatchSystem) {
                return;
            }

            HashSet<string> removedEntries = new HashSet<string>();

            foreach (KeyValuePair<string, PatchFileEntry> pair in entries) {
                string path = PathHelper.GetLocalPathForRemoteFile(pair.Key);

                // A missing on-demand file keeps its entry, since such files are expected to be
                // absent until requested.
                if (File.Exists(path) == false) {
                    if (pair.Value.AcquireOnDemand == false) {
                        PatchLogger.Log($"Patch-CEE: Removed {pair.Key}");
                        removedEntries.Add(pair.Key);
                    }
                } else {
                    FileInfo fi = new FileInfo(path);
                    if (fi.Length != pair.Value.FileSize) {
                        PatchLogger.Log($"Patch-CEE: Invalid {pair.Key}");
                        FileSystemHelper.DeleteFile(path);
                        removedEntries.Add(pair.Key);
                    }
                }
            }

            // Removal is deferred because the dictionary cannot be changed while it is being
            // enumerated.
            foreach (string f in removedEntries) {
                entries.Remove(f);
            }
        }

        /// <summary>
        /// Checks byte count first, then MD5, against the compressed or the uncompressed
        /// expectation. On any failure it deletes the local target file, so a corrupt existing copy
        /// cannot be picked up again.
        /// </summary>
        private bool CheckDownloadedFile(WebDownloader.LoadedFileEntry file, PatchFileEntry changedEntry, bool compressed) {
            if (!UsePatchSystem) {
                return true;
            }

            if (file.Bytes == null) {
                PatchLogger.Log($"Patch-CDF: Check failed. {file.Path} (null)");
                FileSystemHelper.DeleteFile(PathHelper.GetLocalPathForRemoteFile(changedEntry.FilePath));
                return false;
            }

            if (compressed) {
                if (changedEntry.CompressedFileSize != file.Bytes.Length) {
                    PatchLogger.Log($"Patch-CDF: Check failed. {file.Path}; compressed file size mismatch ({changedEntry.CompressedFileSize} / {file.Bytes.Length})");
                    FileSystemHelper.DeleteFile(PathHelper.GetLocalPathForRemoteFile(changedEntry.FilePath));
                    return false;
                }
            } else {
                if (changedEntry.FileSize != file.Bytes.Length) {
                    PatchLogger.Log($"Patch-CDF: Check failed. {file.Path}; file size mismatch ({changedEntry.FileSize} / {file.Bytes.Length})");
                    FileSystemHelper.DeleteFile(PathHelper.GetLocalPathForRemoteFile(changedEntry.FilePath));
                    return false;
                }
            }

            Hash fileChecksum = new Hash(this.hashProvider.ComputeHash(file.Bytes));
            if (compressed) {
                if (changedEntry.CompressedChecksum != fileChecksum) {
                    PatchLogger.Log($"Patch-CDF: Check failed. {file.Path}; compressed checksum mismatch ({changedEntry.CompressedChecksum})");
                    FileSystemHelper.DeleteFile(PathHelper.GetLocalPathForRemoteFile(changedEntry.FilePath));
                    return false;
                }
            } else {
                if (changedEntry.Checksum != fileChecksum) {
                    PatchLogger.Log($"Patch-CDF: Check failed. {file.Path}; checksum mismatch ({changedEntry.Checksum})");
                    FileSystemHelper.DeleteFile(PathHelper.GetLocalPathForRemoteFile(changedEntry.FilePath));
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Old {a, b} and new {a', c}, where a' differs in size or checksum, give changed [a', c]
        /// and deleted [b]. On-demand new entries are never queued as changed.
        /// </summary>
        private void ComparePatchList(Dictionary<string, PatchFileEntry> oldEntries, Dictionary<string, PatchFileEntry> newEntries, out List<PatchFileEntry> changedList, out List<PatchFileEntry> deletedList) {
            changedList = new List<PatchFileEntry>();
            deletedList = new List<PatchFileEntry>();

            foreach (KeyValuePair<string, PatchFileEntry> pair in newEntries) {
                if (pair.Value.AcquireOnDemand == false) {
                    string newEntryPath = pair.Key;
                    PatchFileEntry newEntry = pair.Value;

                    PatchFileEntry matchingEntry;
                    if (oldEntries.TryGetValue(newEntryPath, out matchingEntry)) {
                        if (matchingEntry.FileSize != newEntry.FileSize || matchingEntry.Checksum != newEntry.Checksum) {
                            changedList.Add(newEntry);
                        }
                    } else {
                        changedList.Add(newEntry);
                    }
                }
            }

            // An empty new list queues no deletions, so a failed or empty download cannot wipe
            // local content.
            if (newEntries.Count > 0) {
                foreach (KeyValuePair<string, PatchFileEntry> pair in oldEntries) {
                    if (!newEntries.ContainsKey(pair.Key)) {
                        deletedList.Add(pair.Value);
                    }
                }
            }
        }

        /// <summary>
        /// Must run after SetPatchHost and SetRemoteRoot, because it copies the combined path into
        /// the downloader. It derives "patch_new.csv.lz4" and the ".tmp" list path, and creates the
        /// list's local directory.
        /// </summary>
        public void Initialize() {
            this.downloader.RemoteRootPath = this.FullRemotePath;

            this.compressedMasterFileName = this.masterFileName + compressedExtensionName;
            this.patchListFilePath = PathHelper.GetLocalPathForRemoteFile(this.masterFileName);
            this.tempPatchListFilePath = this.patchListFilePath + tempExtensionName;

            FileSystemHelper.CreateDirectoryByFilePath(this.patchListFilePath);
        }

        /// <summary>
        /// Resets both lists, which lets MakeLocalPatchList or LoadPatchList fill them again
        /// without duplicate-key exceptions.
        /// </summary>
        public void Clear() {
            this.patchEntries = new Dictionary<string, PatchFileEntry>();
            this.newPatchEntries = new Dictionary<string, PatchFileEntry>();
        }

        public PatchSystem() {
            this.hashProvider = new MD5CryptoServiceProvider();

            this.patchEntries = new Dictionary<string, PatchFileEntry>();

            this.downloader = new WebDownloader();
            this.newPatchEntries = new Dictionary<string, PatchFileEntry>();

            this.encryptionExtension = new FileEncryptionExtension();

            // Keeps master list files and their temp copies out of disk scans so they are not
            // treated as content. Matching is done on lowercased file names.
            this.excludeList = new HashSet<string> {
                "patch_new.csv",
                "patch_new.csv.tmp",
                "patch_new_ios.csv",
                "patch_new_ios.csv.tmp",
                "patch_new_android.csv",
                "patch_new_android.csv.tmp"
            };
        }

        public void AddExcludeList(string path) {
            this.excludeList.Add(path);
        }

        /// <summary>
        /// Returns null when the path is not in the current list.
        /// </summary>
        public PatchFileEntry GetPatchEntry(string path) {
            this.patchEntries.TryGetValue(path, out PatchFileEntry entry);
            return entry;
        }

        public Coroutine StartPatchSingleFile(PatchFileEntry changedEntry, Action<WebDownloader.LoadedFileEntry> successCallback, Action<PatchFileEntry, ErrorType> failCallback) {
            return PatchTaskManager.Instance.AddTask(this.PatchSingleFile(changedEntry, successCallback, failCallback));
        }

        /// <summary>
        /// An existing local file is used if it passes the uncompressed size and checksum check.
        /// Otherwise the file is downloaded, in its .lz4 form when flagged compressed, verified,
        /// written to a temp file, and moved over the target. Each failure reports a reason through
        /// failCallback and then stops.
        /// </summary>
        private IEnumerator PatchSingleFile(PatchFileEntry changedEntry, Action<WebDownloader.LoadedFileEntry> successCallback, Action<PatchFileEntry, ErrorType> failCallback) {
            if (changedEntry == null) {
                failCallback?.Invoke(null, ErrorType.InvalidEntry);
                yield break;
            }

            string remoteFileRelativePath = changedEntry.FilePath;
            string compressedRemoteFileRelativePath = remoteFileRelativePath + compressedExtensionName;
            string targetFilePath = PathHelper.GetLocalPathForRemoteFile(remoteFileRelativePath);
            string tempFilePath = targetFilePath + tempExtensionName;

            FileSystemHelper.CreateDirectoryByFilePath(targetFilePath);

            bool alreadyExists = false;

            if (File.Exists(targetFilePath)) {
                // Yielding on the task waits for the load to finish, so alreadyExists is settled
                // before the download decision below.
                yield return PatchTaskManager.Instance.AddTask(this.downloader.LoadLocalFileToMemory(targetFilePath, file => {
                    long beginTick = DateTime.Now.Ticks;

                    if (this.CheckDownloadedFile(file, changedEntry, false)) {
                        alreadyExists = true;
                    }

                    this.incrmOverheadTicks += DateTime.Now.Ticks - beginTick;

                    if (alreadyExists && successCallback != null) {
                        successCallback(file);
                    }
                }));
            }

            if (alreadyExists == false) {
                yield return PatchTaskManager.Instance.AddTask(this.downloader.DownloadFileToMemory(changedEntry.Compressed ? compressedRemoteFileRelativePath : remoteFileRelativePath, file => {
                    long beginTick = DateTime.Now.Ticks;

                    // Any size or checksum mismatch in downloaded bytes is reported as
                    // NetworkError, which makes DoPatch retry the entry.
                    if (this.CheckDownloadedFile(file, changedEntry, changedEntry.Compressed) == false) {
                        this.incrmOverheadTicks += DateTime.Now.Ticks - beginTick;
                        failCallback?.Invoke(changedEntry, ErrorType.NetworkError);
                        return;
                    }

                    if (changedEntry.Compressed) {
                        // The decompressed output goes straight to the temp file. A decode failure
                        // is also reported as NetworkError.
                        LZ4Stream lz4Stream = new LZ4Stream(new MemoryStream(file.Bytes), LZ4StreamMode.Decompress, LZ4StreamFlags.HighCompression);
                        using (FileStream fileStream = new FileStream(tempFilePath, FileMode.Create)) {
                            try {
                                lz4Stream.CopyTo(fileStream);
                            }
                            catch (Exception ex) {
                                PatchLogger.LogError(ex);
                                failCallback?.Invoke(changedEntry, ErrorType.NetworkError);
                                return;
                            }
                        }

                        // Removes any compressed copy at the matching local path. The download
                        // itself lives only in memory.
                        File.Delete(PathHelper.DocumentRootPath + PathHelper.DocumentSubPath + "/" + compressedRemoteFileRelativePath);
                    } else {
                        try {
                            if (File.Exists(tempFilePath)) {
                                File.Delete(tempFilePath);
                            }
                            File.WriteAllBytes(tempFilePath, file.Bytes);
                        }
                        catch (IOException ex) {
                            PatchLogger.LogError(ex);
                            failCallback?.Invoke(changedEntry, ErrorType.InsufficientDiskSpace);
                            return;
                        }
                        catch (Exception ex) {
                            PatchLogger.LogError(ex);
                            failCallback?.Invoke(changedEntry, ErrorType.UnknownReason);
                            return;
                        }
                    }


                    // The old target is deleted before the rename, and either step failing is
                    // reported as UnknownReason.
                    if (FileSystemHelper.DeleteFile(targetFilePath) == false) {
                        this.incrmOverheadTicks += DateTime.Now.Ticks - beginTick;
                        failCallback?.Invoke(changedEntry, ErrorType.UnknownReason);
                        return;
                    }

                    if (FileSystemHelper.RenameFile(tempFilePath, targetFilePath) == false) {
                        this.incrmOverheadTicks += DateTime.Now.Ticks - beginTick;
                        failCallback?.Invoke(changedEntry, ErrorType.UnknownReason);
                        return;
                    }

                    this.incrmOverheadTicks += DateTime.Now.Ticks - beginTick;
                    // Counts transferred bytes, which is the compressed size for compressed
                    // entries.
                    this.incrmDownloadSize += changedEntry.Compressed ? changedEntry.CompressedFileSize : changedEntry.FileSize;

                    successCallback?.Invoke(file);
                }));
            }
        }

        /// <summary>
        /// Fails early below 1048576 bytes (1 MiB) free. It then tries up to three times to fetch
        /// and parse the master list, saving the decompressed copy as the temp list file. That file
        /// replaces the stored list only after DoPatch succeeds.
        /// </summary>
        private IEnumerator DoCheckPatchList(bool makeLocalEntry) {
            long freeSpace = FileSystemHelper.GetFreeStorageSpace();
            if (freeSpace < 1048576) {
                this.OnError?.Invoke(ErrorType.InsufficientDiskSpace);
                error = true;
                yield break;
            }

            for (int retry = 0; retry < kMaxRetryCount; ++retry) {
                yield return PatchTaskManager.Instance.AddTask(this.downloader.DownloadFileToMemory(this.compressedMasterFileName, (file) => {
                    long beginTick = DateTime.Now.Ticks;

                    if (file.Bytes != null) {
                        Stream lz4Stream = new LZ4Stream(new MemoryStream(file.Bytes), LZ4StreamMode.Decompress, LZ4StreamFlags.HighCompression);
                        MemoryStream uncompressed = new MemoryStream();
                        lz4Stream.CopyTo(uncompressed);
                        lz4Stream.Close();

                        uncompressed.Seek(0, SeekOrigin.Begin);

                        using (FileStream fileStream = new FileStream(this.tempPatchListFilePath, FileMode.Create)) {
                            try {
                                uncompressed.CopyTo(fileStream);
                            }
                            catch(Exception) {
                                this.OnError?.Invoke(ErrorType.NetworkError);
                                error = true;
                                return;
                            }
                        }

                        uncompressed.Seek(0, SeekOrigin.Begin);

                        LoadPatchList(uncompressed.ToArray(), this.newPatchEntries);
                    } else {
                        // Null bytes mark an error and leave newPatchEntries empty, so the loop
                        // tries again.
                        error = true;
                        return;
                    }

                    this.incrmOverheadTicks += DateTime.Now.Ticks - beginTick;
                }));


                // A successful attempt clears any error left by an earlier failed one.
                if (this.newPatchEntries.Count != 0) {
                    error = false;
                    break;
                }
            }

            if (this.newPatchEntries.Count == 0 && UsePatchSystem) {
                PatchLogger.Log("ERROR");
                this.OnError?.Invoke(ErrorType.UnknownReason);
                error = true;
                yield break;
            }

            // With a scan, the local list reflects the disk. With the stored list, a missing file
            // yields null bytes and an empty list, so every remote entry counts as changed.
            if (makeLocalEntry) {
                long beginTick = DateTime.Now.Ticks;
                this.MakeLocalPatchList();
                this.incrmOverheadTicks += DateTime.Now.Ticks - beginTick;
            } else {
                yield return PatchTaskManager.Instance.AddTask(this.downloader.LoadLocalFileToMemory(this.patchListFilePath, (file) => {
                    long beginTick = DateTime.Now.Ticks;
                    if (file.Bytes != null) {
                        this.LoadPatchList(file.Bytes, this.patchEntries);
                    }
                    this.incrmOverheadTicks += DateTime.Now.Ticks - beginTick;
                }));
            }

            {
                long beginTick = DateTime.Now.Ticks;
                // Pruning has to come before the comparison so that missing or wrong-size files
                // end up in changedList.
                this.CheckMissingEntries(this.patchEntries);
                this.ComparePatchList(this.patchEntries, this.newPatchEntries, out this.changedList, out this.deletedList);
                this.incrmOverheadTicks += DateTime.Now.Ticks - beginTick;
            }

            PatchLogger.Log($"Patch: Changed {this.changedList.Count} / Deleted {this.deletedList.Count}");
            maxProgress = this.changedList.Count + this.deletedList.Count;
            PatchLogger.ReportMaxProgress(maxProgress);

            // From here on, patchEntries holds the remote list even though the files are not
            // downloaded yet.
            if (this.newPatchEntries.Count > 0) {
                this.patchEntries = this.newPatchEntries;
            }

            this.newPatchEntries = new Dictionary<string, PatchFileEntry>();

            long patchSize = 0;

            foreach (PatchFileEntry entry in this.changedList) {
                if (entry.AcquireOnDemand == false) {
                    patchSize += entry.FileSize;
                }
            }

            // Adds a 10485760-byte (10 MiB) margin, so 50 MiB of changes needs 60 MiB free. The
            // free space measured at the start is reused rather than measured again.
            patchSize += 10 * 1024 * 1024;

            if (freeSpace < patchSize) {
                this.OnError?.Invoke(ErrorType.InsufficientDiskSpace);
                error = true;
                yield break;
            }
        }

        private IEnumerator DoPatch() {
            float startTime = Time.realtimeSinceStartup;
            this.downloader.RemoteRootPath = this.FullRemotePath;

            OnProgress?.Invoke(0);

            bool patchFailed = false;
            int retryCount = 0;
            int doneCount = 0;

            // Pushing in reverse makes pops follow changedList order. Failed entries are pushed
            // back on top, so they are retried in the next batch.
            Stack<PatchFileEntry> currentEntryStack = new Stack<PatchFileEntry>();

            for (int i = this.changedList.Count - 1; i >= 0; --i) {
                currentEntryStack.Push(this.changedList[i]);
            }

            Coroutine[] concurrentTasks = new Coroutine[5];
            ErrorType patchErrorType = ErrorType.UnknownReason;

            while (currentEntryStack.Count > 0) {
                bool fail = false;

                // Starts up to five PatchSingleFile tasks, then waits for all of them before
                // starting the next batch.
                int currentTaskCount = Math.Min(5, currentEntryStack.Count);
                bool stopImmediately = false;

                for (int i = 0; i < currentTaskCount; ++i) {
                    PatchFileEntry entry = currentEntryStack.Pop();

                    concurrentTasks[i] = PatchTaskManager.Instance.AddTask(this.PatchSingleFile(
                        entry,
                        (WebDownloader.LoadedFileEntry doneEntry) => {
                            ++doneCount;
                            PatchLogger.ReportProgress(doneCount);
                            OnProgress?.Invoke((float)doneCount / (float)maxProgress);
                        },
                        (PatchFileEntry patchEntry, ErrorType errorType) => {
                            // The callbacks run during the waits below. Together they set fail,
                            // keep only the last error type, and re-queue the entry unless the
                            // disk is full.
                            fail = true;
                            string localPath = PathHelper.GetLocalPathForRemoteFile(patchEntry.FilePath);
                            PatchLogger.Log("FAIL: " + localPath);
                            patchErrorType = errorType;
                            if (errorType == ErrorType.InsufficientDiskSpace) {
                                stopImmediately = true;
                            } else {
                                currentEntryStack.Push(patchEntry);
                            }
                        }
                    ));
                }

                for (int i = 0; i < currentTaskCount; ++i) {
                    if (concurrentTasks[i] != null) {
                        yield return concurrentTasks[i];
                    }
                }

                for (int i = 0; i < currentTaskCount; ++i) {
                    concurrentTasks[i] = null;
                }

                // Waits one extra frame before judging the batch.
                yield return null;

                // retryCount counts failing batches in a row and resets after a clean batch. Three
                // failing batches in a row abort the patch; the logged number is the count before
                // it is increased.
                if (fail) {
                    PatchLogger.LogWarning("Download Fail: retry " + retryCount);
                    if (++retryCount >= kMaxRetryCount) {
                        PatchLogger.LogWarning("Retry over");
                        patchFailed = true;
                        break;
                    }
                } else {
                    retryCount = 0;
                }

                if (stopImmediately) {
                    PatchLogger.LogWarning("Patch Fail: Stop Immediately");
                    patchFailed = true;
                    break;
                }
            }

            if (patchFailed) {
                PatchLogger.LogWarning("Patch Fail; Reason: " + patchErrorType.ToString());
                OnError?.Invoke(patchErrorType);
                yield break;
            }

            // Deletions happen only after every download has succeeded, and they also advance
            // progress toward maxProgress.
            foreach (PatchFileEntry entry in this.deletedList) {
                FileSystemHelper.DeleteFile(PathHelper.GetLocalPathForRemoteFile(entry.FilePath));
                ++doneCount;
                PatchLogger.ReportProgress(doneCount);
                OnProgress?.Invoke((float)doneCount / (float)maxProgress);
            }

            // Promoting the temp list last means an interrupted patch leaves the previous list on
            // disk for the next check.
            FileSystemHelper.DeleteFile(this.patchListFilePath);
            FileSystemHelper.RenameFile(this.tempPatchListFilePath, this.patchListFilePath);

            float endTime = Time.realtimeSinceStartup;

            PatchLogger.Log("Patch: Completed in " + (endTime - startTime).ToString() + " sec.");
            // Dividing ticks by 10000 gives milliseconds, since a tick is 100 ns.
            PatchLogger.Log("Patch: OH: " + (this.incrmOverheadTicks / 10000.0));

            OnSuccess?.Invoke();
        }

        public Coroutine StartCheckPatchList(bool makeExistingEntry) {
            return PatchTaskManager.Instance.AddTask(this.DoCheckPatchList(makeExistingEntry));
        }

        public Coroutine StartPatch() {
            return PatchTaskManager.Instance.AddTask(this.DoPatch());
        }

        public void BeginProfile() {
            this.incrmOverheadTicks = 0;
            this.incrmDownloadSize = 0;
            this.beginTick = DateTime.UtcNow.Ticks;
        }

        /// <summary>
        /// All values are in ticks. With 50,000,000 elapsed (5 s) and 10,000,000 overhead,
        /// downloadTime is 40,000,000.
        /// </summary>
        public void EndProfile(out long totalTime, out long downloadTime, out long overheadTime, out long downloadSize) {
            long elapsed = DateTime.UtcNow.Ticks - this.beginTick;
            totalTime = elapsed;
            downloadTime = (elapsed - this.incrmOverheadTicks);
            overheadTime = this.incrmOverheadTicks;
            downloadSize = this.incrmDownloadSize;
        }

        public PrngEncryptionProvider<XRSR> MakeEncryptionProvider(string keySrc) {
            return this.encryptionExtension.MakeEncryptionProvider(keySrc);
        }
    }
}
