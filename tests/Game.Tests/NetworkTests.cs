/*
 * Runs the request code against a real HTTP server on the loopback address. LocalServer binds a
 * free port and answers one connection, and Fetch drives a UnityWebRequest until it is done. Each
 * test hands the reply or the live request to RequestSender, ResponseCallbacks or
 * WebRequestWrapper and checks the result. The tests cover Get starting the send coroutine while
 * its promise stays pending, replies parsing into one record or an array, errors passing through
 * with a default value, and Cancel aborting the attached request only once. Every server is held
 * by using, so its listener closes when the test ends.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Proyecto26;
using UnityEngine;
using UnityEngine.Networking;
using Xunit;

namespace Game.Tests
{
    public class NetworkTests : EngineTest
    {
        /// <summary>
        /// A one-connection HTTP server on 127.0.0.1: it counts what arrives and answers with the body
        /// given, or holds the connection open when body is null.
        /// </summary>
        sealed class LocalServer : IDisposable
        {
            /// <summary>
            /// Owned by the server; closing it in Dispose makes the pending GetContextAsync throw,
            /// and the background task swallows that.
            /// </summary>
            readonly HttpListener listener = new HttpListener();
            /// <summary>
            /// Written with Interlocked on the background task and polled by tests through
            /// SpinWait; only one context is ever accepted, so it goes no higher than 1.
            /// </summary>
            public int Received;
            public string Url { get; }

            public LocalServer(string body)
            {
                // Port 0 makes the OS pick a free port; the probe is stopped at once to release
                // the port so HttpListener can bind it.
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                int port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
                Url = $"http://127.0.0.1:{port}/config";
                // HttpListener prefixes must end in a slash; the prefix covers the whole root, so
                // the /config path in Url matches it.
                listener.Prefixes.Add($"http://127.0.0.1:{port}/");
                listener.Start();
                // The task accepts a single request; any later request on this listener is never
                // answered.
                Task.Run(async () =>
                {
                    try
                    {
                        var context = await listener.GetContextAsync();
                        // The count rises before the body check, so a connection that is held open
                        // still counts as received.
                        Interlocked.Increment(ref Received);
                        // Returning without closing the response leaves the client waiting until
                        // it aborts or times out, which the Cancel test relies on.
                        if (body == null) return;
                        byte[] bytes = Encoding.UTF8.GetBytes(body);
                        // The length is set before the write so the client can tell where the body
                        // ends.
                        context.Response.ContentLength64 = bytes.Length;
                        await context.Response.OutputStream.WriteAsync(bytes);
                        context.Response.Close();
                    }
                    catch (Exception) { } // the listener was closed first
                });
            }

            public void Dispose() => listener.Close();
        }

        /// <summary>Sends a request on the engine stand-in as the send coroutine does and waits for its reply.</summary>
        static UnityWebRequest Fetch(string url)
        {
            // A DownloadHandlerBuffer is attached so ResponseHelper has a body to read.
            var request = new UnityWebRequest(url, UnityWebRequest.kHttpVerbGET) { downloadHandler = new DownloadHandlerBuffer() };
            request.SendWebRequest();
            // Waits up to 5000 ms; the request is returned even if it is not done, and the
            // caller's asserts then fail.
            SpinWait.SpinUntil(() => request.isDone, 5000);
            return request;
        }

        [Fact]
        public void SendStartsTheCoroutineAndStopsAtTheHiddenContentTypeKey()
        {
            using var server = new LocalServer("{}");
            var options = new WebRequestWrapper { RequestUrl = server.Url, Timeout = 8 };
            bool settled = false;

            PromiseBase<ResponseHelper> promise = RequestSender.Get(options);
            promise.Then(_ => settled = true).Catch(_ => settled = true);
            // Five frames give the coroutine time to run up to the point where it stops.
            Frames(5);

            // The coroutine ran on the runner object up to ResponseCallbacks.SendRequestIterator.cs:39,
            // where the header key is a hidden string; the engine logs the throw and ends the
            // coroutine, so the promise stays pending and nothing reaches the server.
            Assert.NotNull(GameObject.Find("RequestRunner"));
            Exception stop = Assert.Single(Debug.Logged);
            Assert.Contains("RsaTextCodec.Decode", stop.StackTrace);
            Assert.Contains("SendRequestIterator.MoveNext", stop.StackTrace);
            // The cast to Promise<ResponseHelper> exposes CurState, which the base type used by
            // Get does not show here.
            Assert.Equal(PromiseState.Pending, ((Promise<ResponseHelper>)promise).CurState);
            Assert.False(settled);
            Assert.Equal(0, server.Received);
        }

        [Fact]
        public void ReplyParsesIntoTheTypeAskedForOrPassesTheErrorWithDefault()
        {
            using var server = new LocalServer("{\"Subtitle\":\"ok\",\"Author\":\"me\"}");
            var response = new ResponseHelper(Fetch(server.Url));
            var options = new WebRequestWrapper();
            RecordException gotError = null;
            ArticleRecord got = null;
            Action<RecordException, ResponseHelper> parse = ResponseCallbacks.ParseInto<ArticleRecord>(options, (e, r, data) => { gotError = e; got = data; });

            // With no error and a 200 reply, the JSON fields land on the record handed to the
            // callback.
            parse(null, response);
            Assert.Equal(200, response.StatusCode);
            Assert.Equal("ok", got.Subtitle);
            Assert.Equal("me", got.Author);

            var failure = new RecordException("HTTP/1.1 404 Not Found", false, true, 404, "missing");
            // With an error, the callback gets that same instance and null data, the default for a
            // reference type.
            parse(failure, response);
            Assert.Same(failure, gotError);
            Assert.Null(got);
            // The constructor takes the message first and the origin last, and the code 404 is
            // read back as a long.
            Assert.Equal((404L, "HTTP/1.1 404 Not Found", "missing"), (failure.ErrorCode, failure.Message, failure.Origin));
        }

        [Fact]
        public void ArrayRepliesParseAndMalformedRepliesStopAtTheHiddenReportText()
        {
            using var server = new LocalServer("[{\"Title\":\"a\"},{\"Title\":\"b\"}]");
            var response = new ResponseHelper(Fetch(server.Url));
            var options = new WebRequestWrapper();
            ArticleRecord[] items = null;
            // The Action built by ParseArrayInto is invoked at once with no error.
            ResponseCallbacks.ParseArrayInto<ArticleRecord>(options, (e, r, data) => items = data)(null, response);
            Assert.Equal(new[] { "a", "b" }, Array.ConvertAll(items, i => i.Title));

            // A body that is not JSON makes the parse throw; the report's format string is hidden
            // (ResponseCallbacks.cs:257, ResponseCallbacks.ResponseHandler.cs:337), so the callbacks
            // are not reached.
            using var broken = new LocalServer("not json");
            var bad = new ResponseHelper(Fetch(broken.Url));
            bool reached = false;
            // The exception leaves the Action itself instead of reaching the callback as an error.
            Assert.ThrowsAny<Exception>(() => ResponseCallbacks.ParseInto<ArticleRecord>(options, (e, r, d) => reached = true)(null, bad));
            Assert.ThrowsAny<Exception>(() => ResponseCallbacks.ParseArrayInto<ArticleRecord>(options, (e, r, d) => reached = true)(null, bad));
            Assert.False(reached);
        }

        [Fact]
        public void CancelAbortsTheAttachedRequestOnceAndDetachesIt()
        {
            using var server = new LocalServer(null);
            var options = new WebRequestWrapper { RequestUrl = server.Url };
            options.Headers["X-Token"] = "stored";
            var request = new UnityWebRequest(server.Url, UnityWebRequest.kHttpVerbGET);
            request.SetRequestHeader("X-Token", "live");
            request.SendWebRequest();
            options.ActiveRequest = request;
            // Waits until the server has the request, so Cancel hits a request that is still in
            // flight.
            SpinWait.SpinUntil(() => server.Received == 1, 5000);

            // While a request is attached, the header is read from it and not from Headers.
            Assert.Equal("live", options.GetRequestHeader("X-Token"));
            options.Cancel();
            Assert.True(SpinWait.SpinUntil(() => request.isDone, 5000));
            Assert.Equal("Request aborted", request.error);
            Assert.True(options.IsAborted);
            // After Cancel the stored header shows again, so the request has been detached.
            Assert.Equal("stored", options.GetRequestHeader("X-Token"));
            Assert.Equal(0f, options.DownloadProgress);
            Assert.Equal(0f, options.GetDownloadProgressOrDefault());

            // Once aborted, a later request attached to the same wrapper is not aborted by Cancel.
            using var second = new LocalServer(null);
            var next = new UnityWebRequest(second.Url, UnityWebRequest.kHttpVerbGET);
            next.SendWebRequest();
            options.ActiveRequest = next;
            options.Cancel();
            // 200 ms gives an abort time to land; next staying unfinished shows that Cancel did
            // nothing this time.
            Thread.Sleep(200);
            Assert.False(next.isDone);
            // The request never completes, so it is disposed here.
            next.Dispose();
        }
    }
}
