/*
 * Sends requests through WebCaller to a local HTTP server and checks how replies and failures
 * reach a WebResponseProcessorBase subclass. xUnit builds a fresh instance per test, so the
 * constructor starts a new server and wires the caller's request, receive and error callbacks, and
 * Dispose tears it down. Send drives one round trip: it registers a context with the processor's
 * manager, hands its key and serialized body to the caller, then pumps frames until a reply or an
 * error has come back. The server records each body and Authorization header, and its answer
 * depends only on the URL path.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using Bramero.Foundation.Web;
using Bramero.Foundation.Web.Protocol;
using Xunit;

namespace Game.Tests.Framework
{
    /// <summary>
    /// Dispose runs after each test.
    /// </summary>
    [Collection("Engine")]
    public class WebTests : IDisposable
    {
        public class LoginRequest : RequestBase
        {
            public string Name { get; set; }
        }

        /// <summary>Protocol 0 is "Login", answered by the method of that name; 1 has no handler.</summary>
        class Processor : WebResponseProcessorBase
        {
            public object LoginResult;
            public int DefaultErrors;
            public string DefaultErrorCode;

            public Processor()
            {
                webRequestManager = new WebRequestManager();
                Initialize(2, new[] { "Login", "Buy" });
            }

            /// <summary>
            /// The reply's parsed JSON is a dictionary; for name "yuna" and {"Gold":7} this stores
            /// "yuna:7".
            /// </summary>
            void Login(RequestBase request, object result)
            {
                LoginResult = ((LoginRequest)request).Name + ":" + ((Dictionary<string, object>)result)["Gold"];
            }

            protected override void OnDefaultError(WebRequestContext retryContext) { DefaultErrors++; }

            protected override void ProcessDefaultError(long requestKey, string code, string message) { DefaultErrorCode = code; }
        }

        class Authorizer : IAuthorizer
        {
            public bool Grant = true;
            public int Calls;

            /// <summary>
            /// Granting sets the token to "fresh", the only one the Auth endpoint accepts, and then
            /// calls onSuccess; refusing calls onError only.
            /// </summary>
            public void DoAuthRequest(string serverUrl, Action onSuccess, Action onError)
            {
                Calls++;
                if (!Grant) { onError(); return; }
                WebRequestHeader.AccessToken = "fresh";
                onSuccess();
            }
        }

        readonly List<string> bodies = new List<string>();
        readonly List<string> auths = new List<string>();
        readonly LocalServer server;
        readonly Processor processor = new Processor();
        readonly Authorizer authorizer = new Authorizer();
        readonly List<WebErrorReason> reasons = new List<WebErrorReason>();
        readonly WebCaller caller = new WebCaller();
        /// <summary>
        /// Set by the context's scene callback when a reply is handled.
        /// </summary>
        object sceneResult;
        /// <summary>
        /// Counts finished round trips, successes and errors alike; Send waits for it to grow.
        /// </summary>
        int done;

        public WebTests()
        {
            // The static token starts as "old", so first requests carry "Bearer old".
            WebRequestHeader.AccessToken = "old";
            server = new LocalServer((req, res) =>
            {
                string body = new StreamReader(req.InputStream).ReadToEnd();
                // Entries are kept in arrival order, one per request the server receives.
                lock (bodies) { bodies.Add(req.ContentType + " " + body); auths.Add(req.Headers["Authorization"]); }
                switch (req.Url.AbsolutePath)
                {
                    case "/api/Login": LocalServer.Send(res, 200, "{\"Gold\":7}"); break;
                    // 200 is sent only for "Bearer fresh"; any other header gets 401.
                    case "/api/Auth": LocalServer.Send(res, req.Headers["Authorization"] == "Bearer fresh" ? 200 : 401, "{\"Gold\":8}"); break;
                    case "/api/Bad": LocalServer.Send(res, 400, "bad"); break;
                    // Any other path, such as "Down", gets 503.
                    default: LocalServer.Send(res, 503, ""); break;
                }
            });
            caller.SetBaseUrl(server.Url + "/api/");
            caller.SetAuthorizer(authorizer);
            // A null from the request callback lets the request go out over the network.
            caller.SetRequestCallback((key, body) => null);
            caller.SetRecvCallback((key, headers, body) => { processor.ResponseCallback(key, headers, body); done++; });
            caller.SetErrorCallback((key, reason, headers, body) => { reasons.Add(reason); processor.ErrorCallback(key, reason, headers, body); done++; });
        }

        public void Dispose()
        {
            WebRequestHeader.AccessToken = null;
            server.Dispose();
        }

        void Send(string action, int protocol = 0, string name = "yuna")
        {
            var manager = processor.webRequestManager;
            // Each call uses a new LoginRequest for the given protocol; the manager hands back the
            // resulting context as pending.
            manager.SetRequestData(new WebRequestData(protocol) { Request = new LoginRequest { Name = name } });
            var ctx = manager.PopPendingContext();
            manager.RegisterRequest(ctx);
            ctx.SetSceneCallback(r => sceneResult = r);
            // Returning false is paired with tests that expect each failure to reach
            // OnDefaultError, counted in DefaultErrors.
            ctx.SetErrorCallback((code, message) => false);
            caller.SetAction(action);
            int before = done;
            caller.Request(ctx.RequestKey, ctx.MakeSerializedString(), ctx.Header);
            Assert.True(Frames.Until(() => done > before));
            // The manager must forget the request whether it succeeded or failed.
            Assert.Null(manager.FindRequest(ctx.RequestKey));
        }

        [Fact]
        public void Json_post_is_dispatched_to_the_protocol_handler()
        {
            Send("Login");
            Assert.Equal("application/json {\"Name\":\"yuna\"}", bodies[0]);
            Assert.Equal("Bearer old", auths[0]);
            Assert.Equal("yuna:7", processor.LoginResult);
            Assert.NotNull(sceneResult);
            Assert.Empty(reasons);

            // A non-ASCII name must reach the server as raw text in the JSON body, not escaped.
            Send("Login", name: "유나");
            Assert.Equal("application/json {\"Name\":\"유나\"}", bodies[1]);
        }

        [Fact]
        public void Replies_for_an_unknown_key_raise_default_errors_only()
        {
            // With no registered request under this key, unreadable text raises a default error,
            // valid JSON reaches no handler, and an error reply passes its ErrorCode to
            // ProcessDefaultError.
            processor.ResponseCallback(12345, null, "oops");
            Assert.Equal(1, processor.DefaultErrors);
            processor.ResponseCallback(12345, null, "{\"Gold\":1}");
            Assert.Null(processor.LoginResult);
            processor.ErrorCallback(12345, WebErrorReason.InvalidData, null, "{\"ErrorCode\":\"E1\"}");
            Assert.Equal("E1", processor.DefaultErrorCode);
        }

        [Fact]
        public void Unauthorized_request_is_reauthorised_and_sent_again()
        {
            // The first try carries "old" and gets 401; the authorizer sets "fresh" and the retry
            // gets Gold 8, all with one authorizer call.
            Send("Auth");
            Assert.Equal(new[] { "Bearer old", "Bearer fresh" }, auths);
            Assert.Equal("yuna:8", processor.LoginResult);
            Assert.Equal(1, authorizer.Calls);

            // With the token back at "old" and the grant refused, the 401 cannot be cleared and
            // ends as NotAuthorized with one default error.
            authorizer.Grant = false;
            WebRequestHeader.AccessToken = "old";
            Send("Auth");
            Assert.Equal(new[] { WebErrorReason.NotAuthorized }, reasons);
            Assert.Equal(1, processor.DefaultErrors);
        }

        [Fact]
        public void Failures_map_to_error_reasons()
        {
            Send("Bad");
            Send("Down");
            // 400 maps to BadRequest and 503 to NetworkError, in send order.
            Assert.Equal(new[] { WebErrorReason.BadRequest, WebErrorReason.NetworkError }, reasons);
            Assert.Null(processor.LoginResult);
            Assert.Equal(2, processor.DefaultErrors);
        }

        [Fact]
        public void Unreachable_server_is_a_network_error_and_leaves_nothing_in_flight()
        {
            // Nothing listens on a free port, so the connection itself fails.
            caller.SetBaseUrl("http://127.0.0.1:" + Frames.FreePort() + "/");
            Send("Login");
            Assert.Equal(new[] { WebErrorReason.NetworkError }, reasons);
            // After the failure the caller holds no request in flight.
            Assert.False(caller.IsActive);
        }

        [Fact]
        public void Reply_served_by_request_callback_skips_the_network()
        {
            // A non-null string is used as the reply, so the server sees no request and the
            // handler gets Gold 1.
            caller.SetRequestCallback((key, body) => "{\"Gold\":1}");
            Send("Login");
            Assert.Empty(bodies);
            Assert.Equal("yuna:1", processor.LoginResult);
        }
    }
}
