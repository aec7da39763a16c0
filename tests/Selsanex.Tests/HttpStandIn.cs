using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace Selsanex.Tests
{
    /// <summary>
    /// An HTTP service stand-in on 127.0.0.1 for a test: it keeps every request and answers each with
    /// the answer set for the longest matching path start, else with its refusal (or decline).
    /// </summary>
    public sealed class HttpStandIn : IDisposable
    {
        public class Request
        {
            public string Method, Path, Body;
            public Dictionary<string, string> Headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        }

        private readonly HttpListener listener = new HttpListener();
        private readonly ConcurrentDictionary<string, Tuple<int, string>> answers = new ConcurrentDictionary<string, Tuple<int, string>>();
        private readonly Tuple<int, string> refusal;
        public readonly ConcurrentQueue<Request> Requests = new ConcurrentQueue<Request>();
        public readonly string Url;

        public HttpStandIn(int status = 404, string body = "")
        {
            refusal = Tuple.Create(status, body);
            // Binding port 0 lets the system pick a free loopback port. The probe is stopped so
            // HttpListener can take that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Url = "http://127.0.0.1:" + port + "/";
            listener.Prefixes.Add(Url);
            listener.Start();
            listener.BeginGetContext(Serve, null);
        }

        public void Answer(string pathStart, int status, string body) => answers[pathStart] = Tuple.Create(status, body);

        private void Serve(IAsyncResult result)
        {
            HttpListenerContext context;
            // The next wait starts before this request is handled, so requests keep being
            // accepted. Once Dispose closes the listener, EndGetContext throws and the loop ends.
            try { context = listener.EndGetContext(result); listener.BeginGetContext(Serve, null); }
            catch (Exception) { return; }
            // PathAndQuery keeps the query, so answer keys are matched against it too.
            var request = new Request { Method = context.Request.HttpMethod, Path = context.Request.Url.PathAndQuery };
            foreach (string key in context.Request.Headers.AllKeys)
                request.Headers[key] = context.Request.Headers[key];
            using (var reader = new StreamReader(context.Request.InputStream))
                request.Body = reader.ReadToEnd();
            Requests.Enqueue(request);
            Tuple<int, string> answer = refusal;
            int matched = -1;
            // The longest matching key wins. With "/api" and "/api/v2" both set, "/api/v2/x" gets
            // the "/api/v2" answer. Because matched starts at -1, even a zero-length key beats the
            // refusal.
            foreach (var a in answers)
                if (request.Path.StartsWith(a.Key) && a.Key.Length > matched) { answer = a.Value; matched = a.Key.Length; }
            byte[] bytes = Encoding.UTF8.GetBytes(answer.Item2);
            context.Response.StatusCode = answer.Item1;
            // A body starting with "<" is sent as RSS XML, and anything else as JSON.
            context.Response.ContentType = answer.Item2.StartsWith("<") ? "application/rss+xml" : "application/json";
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        public void Dispose() => listener.Close();
    }
}
