/*
 * Checks the file layer on real files in temporary folders. It covers the virtual file system and
 * URI helpers, NFL root paths and loading through NFLU, the order of NFL's mount and unmount
 * calls, and the file, hash and local path helpers. The constructor sets a Windows player
 * platform. Dispose restores the data paths and the local-data flag that the tests change, because
 * the root paths asserted below are built from them. Tests that open NFL close it in finally and
 * run one frame so the coroutine host is gone before the next test.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Bramero.Foundation.FileSystem;
using Bramero.Foundation.Patch;
using UnityEngine;
using Xunit;

namespace Game.Tests.Framework
{
    [Collection("Engine")]
    public class FileTests : IDisposable
    {
        /// <summary>
        /// Two bytes, so the stream lengths of 2 below come from this content.
        /// </summary>
        static readonly byte[] Hi = Encoding.UTF8.GetBytes("hi");
        readonly string dataPath = Application.dataPath, saPath = Application.streamingAssetsPath;

        public FileTests()
        {
            // Sets the same platform for every test here, since other tests in the collection
            // change it.
            Application.platform = RuntimePlatform.WindowsPlayer;
        }

        public void Dispose()
        {
            Application.dataPath = dataPath;
            Application.streamingAssetsPath = saPath;
            PathHelper.UseLocalData = false;
        }

        [Fact]
        public void VirtualFileSystem_reads_paths_and_file_urls()
        {
            using (var dir = new TempDir())
            {
                // A file name with a space checks that the file URL built from the path still
                // finds the file.
                string path = dir.File("a b.txt", Hi);
                string url = MakeFileUrl.Rebuild(path);
                // FileExists accepts both the URL and the plain path.
                Assert.True(VirtualFileSystem.FileExists(url));
                Assert.True(VirtualFileSystem.FileExists(path));
                Assert.Equal(Hi, VirtualFileSystem.LoadFileBytesFromUri(url));
                // A missing file gives null rather than an exception.
                Assert.Null(VirtualFileSystem.LoadFileBytesFromUri(url + ".none"));
                using (var s = VirtualFileSystem.CreateFileStreamFromUri(path))
                    Assert.Equal(2, s.Length);

                Assert.True(UriFileSystem.Exists(url));
                // Delete takes the URL and removes the file at its path.
                UriFileSystem.Delete(url);
                Assert.False(File.Exists(path));
            }
        }

        [Fact]
        public void NFLU_builds_root_paths_and_loads_from_cache_or_streaming_assets()
        {
            using (var dir = new TempDir())
            {
                // The roots are built from these paths, so the paths are set before NFL is opened.
                Application.streamingAssetsPath = dir.Path + "/sa";
                Application.dataPath = dir.Path + "/Data";
                PathHelper.UseLocalData = false;
                var host = new GameObject("tasks").AddComponent<CoroutineTaskManager>();
                NFL.Open(typeof(NFLU));
                try
                {
                    int cache = (int)NFLU.PATH_T.Cache, either = (int)NFLU.PATH_T.CacheOrSA;
                    string root = NFL.GetRootPath(cache);
                    // The cache root is the ServerData folder beside Data, with a trailing slash.
                    Assert.Equal(dir.Path + "/ServerData/", root);
                    Assert.Equal("file://" + root, NFL.GetRootUrl(cache));
                    Assert.Equal(root + "t/x.csv", NFL.MakePath(cache, "t/x.csv"));
                    // ExtractSubPath undoes MakePath, and FindRootPathType finds the root that a
                    // full path starts with.
                    Assert.Equal("t/x.csv", NFL.ExtractSubPath(cache, root + "t/x.csv"));
                    Assert.Equal(cache, NFL.FindRootPathType(root + "t/x.csv"));

                    // Not in the cache: read from StreamingAssets through a web request.
                    dir.File("sa/t/x.csv", Encoding.UTF8.GetBytes("sa"));
                    string got = null;
                    // A read through a web request finishes over later frames, so frames run until
                    // the callback fires.
                    NFLU.LoadYield(either, 0, "t/x.csv", r => got = Encoding.UTF8.GetString(r[0].Bytes));
                    Assert.True(Frames.Until(() => got != null));
                    Assert.Equal("sa", got);

                    dir.File("ServerData/t/x.csv", Encoding.UTF8.GetBytes("cache"));
                    Assert.True(NFLU.IsExist(cache, 0, "t/x.csv"));
                    // With the file now in the cache, the callback has already run when Load
                    // returns, so no frames are needed.
                    NFL.Load(either, 0, "t/x.csv", r => got = Encoding.UTF8.GetString(r[0].Bytes));
                    Assert.Equal("cache", got);

                    NFL.Result result = null;
                    // The third entry gives the folder and the file separately and names the same
                    // file as the first. The missing second entry fails without stopping the
                    // others.
                    NFL.LoadList(new[] { new NFL.List(cache, 0, "t/x.csv"), new NFL.List(cache, 0, "none"), new NFL.List(cache, 0, "t/", "x.csv") }, r => result = r);
                    Assert.True(result.IsDone);
                    Assert.True(result[0].IsSucceed);
                    Assert.False(result[1].IsSucceed);
                    Assert.True(result[2].IsSucceed);
                }
                finally
                {
                    NFL.Close();
                    UnityEngine.Object.Destroy(host.gameObject);
                    EngineLoop.RunFrame();
                }
                // After Close, NFL reports itself as not open.
                Assert.False(NFL.IsOpen);
            }
        }

        /// <summary>Root 0 is never set; root 1 is the empty root.</summary>
        class Probe : NFL
        {
            /// <summary>
            /// Counts OnUnmount calls across Open and Close.
            /// </summary>
            public static int Unmounts;
            protected override void OnMount() { Mount(2); SetRootPath(1, "", "file:///"); }
            protected override void OnUnmount() { Unmounts++; }
        }

        [Fact]
        public void NFL_skips_unset_roots_and_unmounts_on_close()
        {
            Probe.Unmounts = 0;
            NFL.Open(typeof(Probe));
            try
            {
                // Root 0 is unset and skipped, and the empty root 1 matches any path.
                Assert.Equal(1, NFL.FindRootPathType("/a/b"));
                Assert.Equal(1, NFL.FindRootUrlType("file:///a/b"));
                // Opening again while NFL is open unmounts the current instance first.
                NFL.Open(typeof(Probe));
                Assert.Equal(1, Probe.Unmounts);
            }
            finally
            {
                NFL.Close();
            }
            // One unmount comes from the second Open and one from Close.
            Assert.Equal(2, Probe.Unmounts);
        }

        [Fact]
        public void FileSystemHelper_PathHelper_and_Hash()
        {
            using (var dir = new TempDir())
            {
                string path = dir.Path + "/d/e/f.bin";
                // Creates the folders d and e so the save can write the file.
                FileSystemHelper.CreateDirectoryByFilePath(path);
                Assert.True(FileSystemHelper.SaveLocalFile(path, Hi));
                Assert.True(FileSystemHelper.LoadLocalFile(path, out byte[] read));
                Assert.Equal(Hi, read);
                // MakeFileHash gives the MD5 of the file, here the MD5 of "hi".
                var hash = new Hash(FileSystemHelper.MakeFileHash(path));
                Assert.Equal(Convert.ToHexString(MD5.HashData(Hi)).ToLowerInvariant(), hash.ToString());
                // Parsing the hex text ignores letter case.
                Assert.True(hash == new Hash(hash.ToString().ToUpperInvariant()));
                // Sixteen zero bytes give a different hash.
                Assert.True(hash != new Hash(new byte[16]));
                // A three-digit string is rejected with an exception.
                Assert.Throws<Exception>(() => new Hash("abc"));

                Assert.True(FileSystemHelper.RenameFile(path, path + "2"));
                // After the rename, nothing is left at the old path.
                Assert.False(FileSystemHelper.LoadLocalFile(path, out read));
                Assert.True(FileSystemHelper.DeleteFile(path + "2"));
                Assert.False(File.Exists(path + "2"));

                Application.dataPath = dir.Path + "/Data";
                PathHelper.UseLocalData = true;
                // Local data goes in a LocalData folder beside Data and server data in ServerData,
                // both under ts2_res.
                Assert.Equal(dir.Path + "/LocalData/ts2_res/a/b.csv", PathHelper.GetLocalPathForRemoteFile("a/b.csv"));
                PathHelper.UseLocalData = false;
                Assert.Equal(dir.Path + "/ServerData/ts2_res/a", PathHelper.GetLocalPathForRemoteFolder("a"));
            }
        }
    }
}
