// Host command `http JOB`: runs one job of the HTTP client against a one-connection server that
// the command starts on 127.0.0.1, and prints what came back. JOB is send (RequestSender.Get, as
// Loader calls it), reply JSON (the server answers JSON; the callback classes read the reply) or
// cancel (WebRequestWrapper.Cancel on an attached request the server holds open).
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Proyecto26;
using UnityEngine.Networking;

public static partial class Host
{
    static void RunHttpJob(string[] a)
    {
        // The words after the job name, joined with single spaces, become the reply body; with
        // only two words the body is null and the server sends no reply at all.
        string body = a.Length > 2 ? string.Join(" ", a, 2, a.Length - 2) : null;
        int received = 0;
        // Port 0 lets the system pick a free loopback port, which the URL reads back from
        // LocalEndpoint once the listener has started.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        // The server runs in the background without being awaited and accepts just one connection;
        // a read of at least one byte counts as a received request.
        Task.Run(async () =>
        {
            using var client = await listener.AcceptTcpClientAsync();
            var stream = client.GetStream();
            await stream.ReadAtLeastAsync(new byte[4096], 1, false);
            // The command thread reads this count while the server task writes it, so the
            // increment is interlocked.
            Interlocked.Increment(ref received);
            // With no body, the connection stays open for five seconds with no answer and then
            // closes, so a request can be held in flight.
            if (body == null) { await Task.Delay(5000); return; }
            byte[] bytes = Encoding.UTF8.GetBytes(body);
            // Content-Length counts UTF-8 bytes, not characters, so "é" counts as 2.
            await stream.WriteAsync(Encoding.ASCII.GetBytes($"HTTP/1.1 200 OK\r\nContent-Length: {bytes.Length}\r\nConnection: close\r\n\r\n"));
            await stream.WriteAsync(bytes);
        });
        string url = $"http://127.0.0.1:{((IPEndPoint)listener.LocalEndpoint).Port}/config";
        var options = new WebRequestWrapper { RequestUrl = url, Timeout = 8 };
        try
        {
            switch (a[1])
            {
                case "send":
                    var promise = RequestSender.Get(options);
                    promise.Then(r => Console.WriteLine("resolved: " + r.Text)).Catch(e => Console.WriteLine("rejected: " + e.Message));
                    // The state is printed as soon as Get returns, which shows whether the promise
                    // had already settled and whether the server had seen the request by then.
                    Console.WriteLine($"promise {((Promise<ResponseHelper>)promise).CurState}, server got {received} request(s)");
                    break;
                case "reply":
                    var request = new UnityWebRequest(url, UnityWebRequest.kHttpVerbGET) { downloadHandler = new DownloadHandlerBuffer() };
                    request.SendWebRequest();
                    // The wait gives up after 5000 ms, and the code carries on even if the request
                    // is not done.
                    SpinWait.SpinUntil(() => request.isDone, 5000);
                    var reply = new ResponseHelper(request);
                    Console.WriteLine("reply: " + reply.GetDescription());
                    var parse = ResponseCallbacks.ParseInto<ArticleRecord>(options, (e, r, d) =>
                        Console.WriteLine($"callback: error={e?.Message ?? "none"} data={(d == null ? "default (null)" : "Subtitle=" + d.Subtitle + " Author=" + d.Author)}"));
                    // The same reply goes to the callback twice, first with no error and then with
                    // a 500 error, so the two outputs can be compared.
                    parse(null, reply);
                    parse(new RecordException("HTTP/1.1 500 Internal Server Error", true, false, 500, url), reply);
                    break;
                case "cancel":
                    // The stored header ("stored") differs from the live request's header
                    // ("live"), so the printed value shows which one GetRequestHeader reads once a
                    // request is attached.
                    options.Headers["X-Token"] = "stored";
                    var held = new UnityWebRequest(url, UnityWebRequest.kHttpVerbGET);
                    held.SetRequestHeader("X-Token", "live");
                    held.SendWebRequest();
                    options.ActiveRequest = held;
                    // This waits until the server has read the request, so Cancel aborts a request
                    // that is really in flight.
                    SpinWait.SpinUntil(() => received == 1, 5000);
                    Console.WriteLine($"attached: header {options.GetRequestHeader("X-Token")}, aborted {options.IsAborted}");
                    options.Cancel();
                    // The second Cancel shows what a repeated cancel does on a request that is
                    // already aborted.
                    options.Cancel();
                    SpinWait.SpinUntil(() => held.isDone, 5000);
                    Console.WriteLine($"cancelled: request error \"{held.error}\", header {options.GetRequestHeader("X-Token")}, aborted {options.IsAborted}, progress {options.DownloadProgress}");
                    break;
                default:
                    Console.Error.WriteLine($"unknown http job: {a[1]}");
                    break;
            }
        }
        finally { listener.Stop(); }
    }
}
