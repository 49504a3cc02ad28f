/*
 * Offers one shared facade over a PatchSystem, passing through configuration, callbacks, patch
 * state and coroutine-based operations. The host URL and remote root are kept here and copied into
 * the PatchSystem only when Initialize runs. The constructor hooks the PatchSystem's success and
 * error callbacks to private handlers that record the outcome in a flag. Check, patch and
 * single-file operations return Unity coroutines, so callers yield on them to wait for completion.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Bramero.Foundation.Patch
{
    public class PatchManager
    {
        /// <summary>
        /// Created by the static initializer, so Instance returns this object from the first access
        /// on.
        /// </summary>
        private static PatchManager instance = new PatchManager();
        public static PatchManager Instance
        {
            get { return instance; }
        }

        private string fileServerUrl = "http://patch.example";
        public string FileServerUrl
        {
            get { return fileServerUrl; }
            set { fileServerUrl = value; }
        }

        private string remoteRoot = @"TS2/Patch";
        public string RemoteRoot
        {
            get { return remoteRoot; }
            set { remoteRoot = value; }
        }

        PatchSystem patchSystem = new PatchSystem();

        private bool success = true;

        public PatchSystem.OnErrorCallback OnError
        {
            set { patchSystem.OnError = value; }
        }

        public PatchSystem.OnSuccessCallback OnSuccess
        {
            set { patchSystem.OnSuccess = value; }
        }

        public PatchSystem.OnProgressCallback OnProgress
        {
            set { patchSystem.OnProgress = value; }
        }

        public WebDownloader WebDownloader
        {
            get { return patchSystem.WebDownloader; }
        }

        public string FullRemotePath
        {
            get { return patchSystem.FullRemotePath; }
        }

        public bool IsPatchRequired
        {
            get { return patchSystem.IsPatchRequired; }
        }

        public bool IsFirstTimePatch
        {
            get { return patchSystem.IsFirstTimePatch; }
        }

        public long PatchSize
        {
            get { return patchSystem.PatchSize; }
        }

        public ICollection<string> PatchEntries
        {
            get { return patchSystem.PatchEntries; }
        }

        public PatchManager()
        {
            patchSystem.OnSuccess = OnPatchSuccess;
            patchSystem.OnError = OnPatchError;
        }

        private void OnPatchSuccess()
        {
            success = true;
        }

        private void OnPatchError(PatchSystem.ErrorType errorType)
        {
            success = false;
        }

        public void Initialize()
        {
            // Copies the current host and root in first; changes made to FileServerUrl or
            // RemoteRoot afterwards stay in this class until Initialize is called again.
            patchSystem.SetPatchHost(fileServerUrl);
            patchSystem.SetRemoteRoot(remoteRoot);
            patchSystem.Initialize();
        }

        public void Clear()
        {
            patchSystem.Clear();
        }

        public void AddExcludeList(string path)
        {
            // Lowered with ToLower, which uses the current culture, before being passed on, so
            // exclusions that differ only in case become the same string.
            patchSystem.AddExcludeList(path.ToLower());
        }

        public UnityEngine.Coroutine StartCheckPatchList(bool makeExistingEntry)
        {
            return patchSystem.StartCheckPatchList(makeExistingEntry);
        }

        public UnityEngine.Coroutine StartPatch()
        {
            return patchSystem.StartPatch();
        }

        public UnityEngine.Coroutine StartPatchSingleFile(PatchFileEntry changedEntry, Action<WebDownloader.LoadedFileEntry> successCallback, Action failCallback)
        {
            // Adapts the two-argument failure callback to the caller's parameterless one and drops
            // the entry and error type; a null failCallback throws NullReferenceException when
            // this delegate runs.
            return patchSystem.StartPatchSingleFile(changedEntry, successCallback, delegate (PatchFileEntry entry, PatchSystem.ErrorType errorType)
            {
                failCallback.Invoke();
            });
        }

        public PatchFileEntry GetPatchEntry(string path)
        {
            return patchSystem.GetPatchEntry(path);
        }

        public void BeginProfile()
        {
            patchSystem.BeginProfile();
        }

        public void EndProfile(out long totalTime, out long downloadTime, out long overheadTime, out long downloadSize)
        {
            // Forwards the timing and size totals from the PatchSystem's profiling, which
            // BeginProfile starts.
            patchSystem.EndProfile(out totalTime, out downloadTime, out overheadTime, out downloadSize);
        }

        public Bramero.Data.Serialization.Bsv.PrngEncryptionProvider<Bramero.Common.Prng.XRSR> MakeEncryptionProvider(string keySrc)
        {
            return patchSystem.MakeEncryptionProvider(keySrc);
        }
    }
}
