/*
 * Runs the patch manager against a loopback server that serves one temp folder, with the local
 * copies in a second temp folder. Entry writes a file to the server and returns its patch list
 * line, and PublishList writes the compressed list. Check points PatchManager at the server and
 * runs the list check, after which StartPatch downloads the files. Every step runs as a coroutine
 * on PatchTaskManager, and Run pumps frames until that coroutine ends. Dispose restores the data
 * path, stops the server and removes both folders.
 */
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using Bramero.Foundation.Patch;
using LZ4;
using UnityEngine;
using Xunit;

namespace Game.Tests.Framework
{
    [Collection("Engine")]
    public class PatchTests : IDisposable
    {
        /// <summary>
        /// LocalServer serves this folder.
        /// </summary>
        readonly TempDir serverDir = new TempDir();
        /// <summary>
        /// Data is placed here, so the local patch copies beside it live here too.
        /// </summary>
        readonly TempDir localDir = new TempDir();
        readonly LocalServer server;
        readonly PatchManager pm = PatchManager.Instance;
        readonly string dataPath = Application.dataPath;
        /// <summary>
        /// Set by the manager's callbacks. Check clears error and success before each check.
        /// </summary>
        PatchSystem.ErrorType? error;
        bool success;
        float progress;

        public PatchTests()
        {
            // The task host is made once per process; a test host's EngineLoop.Reset may have destroyed it.
            typeof(PatchTaskManager).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            server = LocalServer.Files(serverDir.Path);
            Application.platform = RuntimePlatform.WindowsPlayer;
            // Local patch files go beside Data, inside localDir.
            Application.dataPath = localDir.Path + "/Data";
            PathHelper.UseLocalData = false; // drops the cached document root
        }

        public void Dispose()
        {
            Application.dataPath = dataPath;
            PathHelper.UseLocalData = false;
            server.Dispose();
            serverDir.Dispose();
            localDir.Dispose();
        }

        static string Md5(byte[] b) { return Convert.ToHexString(MD5.HashData(b)).ToLowerInvariant(); }

        /// <summary>
        /// The LZ4 stream is closed before the array is read so that all compressed output has been
        /// written.
        /// </summary>
        static byte[] Lz4(byte[] data)
        {
            var ms = new MemoryStream();
            using (var z = new LZ4Stream(ms, LZ4StreamMode.Compress))
                z.Write(data, 0, data.Length);
            return ms.ToArray();
        }

        /// <summary>Puts a file on the server and gives its patch list line.</summary>
        string Entry(string path, string text, bool compressed = false, string md5 = null)
        {
            byte[] raw = Encoding.UTF8.GetBytes(text);
            byte[] sent = compressed ? Lz4(raw) : raw;
            // A compressed file is stored with ".lz4" added to its name.
            serverDir.File("TS2/Patch/" + path + (compressed ? ".lz4" : ""), sent);
            // The columns follow PublishList's header: path, raw size, MD5 (or the one given),
            // sent size, sent MD5, on-demand false, and the compressed flag. For example, "alpha"
            // gives a.txt,5,md5,5,md5,false,false.
            return string.Join(",", path, raw.Length, md5 ?? Md5(raw), sent.Length, Md5(sent), "false", compressed ? "true" : "false");
        }

        void PublishList(params string[] lines)
        {
            string csv = "path,size,md5,csize,cmd5,ondemand,compressed\n" + string.Join("\n", lines) + "\n";
            // The list itself is always LZ4-compressed and stored under this fixed name.
            serverDir.File("TS2/Patch/patch_new.csv.lz4", Lz4(Encoding.UTF8.GetBytes(csv)));
        }

        /// <summary>
        /// Gives the path where the manager keeps the downloaded copy of a file.
        /// </summary>
        static string Local(string path) { return PathHelper.GetLocalPathForRemoteFile(path); }

        void Run(Func<Coroutine> start)
        {
            bool done = false;
            // Wait calls back once the started coroutine ends, and frames run until then or until
            // the time limit.
            PatchTaskManager.Instance.AddTask(Wait(start, () => done = true));
            Assert.True(Frames.Until(() => done));
        }

        static IEnumerator Wait(Func<Coroutine> start, Action then)
        {
            yield return start();
            then();
        }

        void Check(bool makeLocalEntry = false)
        {
            error = null;
            success = false;
            pm.FileServerUrl = server.Url;
            pm.RemoteRoot = "TS2/Patch";
            // The order is: server and root first, then Initialize and Clear, then the callbacks,
            // then the check.
            pm.Initialize();
            pm.Clear();
            pm.OnError = e => error = e;
            pm.OnSuccess = () => success = true;
            pm.OnProgress = p => progress = p;
            // With makeLocalEntry the local files are listed as well, which is how a changed MD5
            // is found.
            Run(() => pm.StartCheckPatchList(makeLocalEntry));
        }

        [Fact]
        public void Patch_downloads_changed_files_keeps_unchanged_and_deletes_removed()
        {
            PublishList(Entry("a.txt", "alpha"), Entry("sub/b.bin", "beta"), Entry("c.txt", "gamma gamma gamma", true));
            Check();
            Assert.Null(error);
            Assert.True(pm.IsFirstTimePatch);
            Assert.True(pm.IsPatchRequired);
            // PatchSize sums the raw sizes: 5 for alpha, 4 for beta and 17 for c.txt, counted
            // before compression.
            Assert.Equal(5 + 4 + 17, pm.PatchSize);
            Run(pm.StartPatch);
            Assert.True(success);
            Assert.Equal(1f, progress);
            Assert.Equal("alpha", File.ReadAllText(Local("a.txt")));
            Assert.Equal("beta", File.ReadAllText(Local("sub/b.bin")));
            Assert.Equal("gamma gamma gamma", File.ReadAllText(Local("c.txt")));
            // Once the first patch completes, later patches are no longer first-time patches.
            Assert.False(pm.IsFirstTimePatch);

            // Second version: b changed, c removed, a as it was.
            PublishList(Entry("a.txt", "alpha"), Entry("sub/b.bin", "beta 2"));
            Check();
            // PatchEntries lists every file in the new list, a.txt included.
            Assert.Equal(new[] { "a.txt", "sub/b.bin" }, pm.PatchEntries);
            Run(pm.StartPatch);
            Assert.True(success);
            Assert.Equal("beta 2", File.ReadAllText(Local("sub/b.bin")));
            Assert.False(File.Exists(Local("c.txt")));
            // a.txt was fetched only during the first patch; the unchanged file is not downloaded
            // again.
            Assert.Equal(1, server.Count("GET /TS2/Patch/a.txt"));

            // Nothing changed: no patch needed.
            Check();
            Assert.False(pm.IsPatchRequired);

            // A local file altered at the same size is found by its MD5 when the local files are listed.
            File.WriteAllText(Local("a.txt"), "ALPHA");
            Check(true);
            Assert.True(pm.IsPatchRequired);
            Run(pm.StartPatch);
            Assert.Equal("alpha", File.ReadAllText(Local("a.txt")));
        }

        [Fact]
        public void Patch_single_file_downloads_once_then_uses_the_local_copy()
        {
            PublishList(Entry("a.txt", "alpha"));
            Check();
            // GetPatchEntry returns the list entry for the given path.
            var entry = pm.GetPatchEntry("a.txt");
            int ok = 0, fail = 0;
            for (int i = 0; i < 2; i++)
                Run(() => pm.StartPatchSingleFile(entry, f => ok++, () => fail++));
            Assert.Equal(2, ok);
            Assert.Equal(0, fail);
            Assert.Equal("alpha", File.ReadAllText(Local("a.txt")));
            // The second call uses the local copy and downloads nothing.
            Assert.Equal(1, server.Count("GET /TS2/Patch/a.txt"));
        }

        [Fact]
        public void Patch_with_wrong_md5_fails_after_retries()
        {
            // Thirty-two zeros never match the MD5 of the download.
            PublishList(Entry("a.txt", "alpha", false, new string('0', 32)));
            Check();
            Run(pm.StartPatch);
            Assert.False(success);
            Assert.Equal(PatchSystem.ErrorType.NetworkError, error);
            // Three requests: each download fails the MD5 check and is tried again until the
            // retries run out.
            Assert.Equal(3, server.Count("GET /TS2/Patch/a.txt"));
            // A download that fails the check is not kept.
            Assert.False(File.Exists(Local("a.txt")));
        }

        [Fact]
        public void Android_reads_a_local_file_given_as_a_uri()
        {
            Application.platform = RuntimePlatform.Android;
            // Builds a URI from the local path, which is then read as it would be on Android.
            string url = Bramero.Foundation.FileSystem.MakeFileUrl.Rebuild(localDir.File("a.txt", Encoding.UTF8.GetBytes("hi")));
            byte[] got = null;
            Run(() => PatchTaskManager.Instance.AddTask(new WebDownloader().LoadLocalFileToMemory(url, f => got = f.Bytes)));
            // A missing result becomes empty bytes, so the assertion fails on the value rather
            // than on null.
            Assert.Equal("hi", Encoding.UTF8.GetString(got ?? new byte[0]));
        }

        [Fact]
        public void Patch_list_from_missing_server_reports_error()
        {
            // Stopping the server first makes the list request fail.
            server.Dispose();
            Check();
            Assert.Equal(PatchSystem.ErrorType.UnknownReason, error);
        }
    }
}
