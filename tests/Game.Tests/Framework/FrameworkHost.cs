/*
 * Shared helpers for the framework tests. TempDir is a throwaway folder. Frames.Until runs engine
 * frames until a condition holds or time runs out. LocalServer is a loopback HTTP server that logs
 * each request and hands it to a handler. The patch tests serve a TempDir through
 * LocalServer.Files and wait on Frames.Until.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

namespace Game.Tests.Framework
{
    /// <summary>A fresh folder under the system temp folder, removed on Dispose.</summary>
    sealed class TempDir : IDisposable
    {
        /// <summary>
        /// The GUID keeps the folders of different tests apart. Slashes are forward so that strings
        /// built from this path with "/" compare equal.
        /// </summary>
        public readonly string Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "fw-" + Guid.NewGuid().ToString("N")).Replace('\\', '/');

        public TempDir() { Directory.CreateDirectory(Path); }

        public string File(string rel, byte[] bytes)
        {
            // rel may contain subfolders, which are created first.
            string p = System.IO.Path.Combine(Path, rel);
            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(p));
            System.IO.File.WriteAllBytes(p, bytes);
            return p.Replace('\\', '/');
        }

        public void Dispose()
        {
            // A folder that is still in use is left behind rather than failing the test.
            try { Directory.Delete(Path, true); } catch (IOException) { }
        }
    }

    static class Frames
    {
        /// <summary>Runs engine frames until the condition holds; false after the time limit.</summary>
        public static bool Until(Func<bool> done, int timeoutMs = 15000)
        {
            var sw = Stopwatch.StartNew();
            while (!done())
            {
                // Gives up after timeoutMs, 15 seconds by default, so a hung load fails the
                // caller's assertion instead of blocking the run.
                if (sw.ElapsedMilliseconds > timeoutMs)
                    return false;
                // Each pass runs one engine frame so work waiting on frames can move, then sleeps
                // 1 ms.
                EngineLoop.RunFrame();
                Thread.Sleep(1);
            }
            return true;
        }

        /// <summary>A port on 127.0.0.1 that nothing listens on.</summary>
        public static int FreePort()
        {
            // Port 0 lets the system pick a free port, which is read back and then released.
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }
    }

    /// <summary>
    /// An HTTP server on 127.0.0.1 for one test: each request goes to the handler, and its
    /// method and path are logged in Requests.
    /// </summary>
    sealed class LocalServer : IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        public readonly string Url;
        public readonly List<string> Requests = new List<string>();

        public LocalServer(Action<HttpListenerRequest, HttpListenerResponse> handler)
        {
            Url = "http://127.0.0.1:" + Frames.FreePort();
            listener.Prefixes.Add(Url + "/");
            listener.Start();
            // Serves requests one at a time on a background task for as long as the listener is
            // open.
            Task.Run(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext ctx;
                    // GetContext throws once the listener is closed, which ends the loop.
                    try { ctx = listener.GetContext(); } catch (Exception) { return; }
                    // Count reads Requests from the test's thread, so every access takes the lock.
                    lock (Requests) Requests.Add(ctx.Request.HttpMethod + " " + ctx.Request.Url.AbsolutePath);
                    // A handler that throws produces a 500 instead of ending the loop.
                    try { handler(ctx.Request, ctx.Response); } catch (Exception) { ctx.Response.StatusCode = 500; }
                    try { ctx.Response.Close(); } catch (Exception) { }
                }
            });
        }

        /// <summary>Serves the files under root; 404 for the others.</summary>
        public static LocalServer Files(string root)
        {
            return new LocalServer((req, res) =>
            {
                // The path is unescaped so that "%20" in a URL finds a name with a space.
                string p = System.IO.Path.Combine(root, Uri.UnescapeDataString(req.Url.AbsolutePath).TrimStart('/'));
                if (!File.Exists(p)) { res.StatusCode = 404; return; }
                byte[] b = File.ReadAllBytes(p);
                res.OutputStream.Write(b, 0, b.Length);
            });
        }

        public static void Send(HttpListenerResponse res, int status, string body)
        {
            res.StatusCode = status;
            // A null body sends an empty one.
            byte[] b = System.Text.Encoding.UTF8.GetBytes(body ?? "");
            res.OutputStream.Write(b, 0, b.Length);
        }

        public int Count(string request)
        {
            // Counts exact matches of "METHOD /path", for example "GET /TS2/Patch/a.txt".
            lock (Requests) return Requests.FindAll(r => r == request).Count;
        }

        public void Dispose()
        {
            listener.Close();
        }
    }
}
