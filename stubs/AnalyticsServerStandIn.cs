// Stand-in of the analytics services (Google Analytics collect, Mixpanel /track/ and /engage/,
// DataHub, app-info): an HttpListener on 127.0.0.1 that records each request it is sent and
// answers "1", as the services do when they take an event.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Web;

namespace CleanMyPC.Stubs
{
    public class AnalyticsServerStandIn : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly List<Hit> _hits = new List<Hit>();

        /// <summary>
        /// Port 0 takes a free one.
        /// </summary>
        public AnalyticsServerStandIn(int port = 0)
        {
            if (port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            BaseUrl = "http://127.0.0.1:" + port;
            _listener.Prefixes.Add(BaseUrl + "/");
            _listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public string BaseUrl { get; private set; }

        /// <summary>
        /// One request: its path and its body (the query for a GET).
        /// </summary>
        public class Hit
        {
            public string Path;
            public string Body;

            /// <summary>
            /// The form fields of the body, values decoded.
            /// </summary>
            public Dictionary<string, string> Fields
            {
                get
                {
                    var fields = HttpUtility.ParseQueryString(Body);
                    return fields.AllKeys.Where(k => k != null).ToDictionary(k => k, k => fields[k]);
                }
            }

            /// <summary>
            /// The JSON a "data" field carries as base64.
            /// </summary>
            public string Data
            {
                get { return Encoding.UTF8.GetString(Convert.FromBase64String(Fields["data"])); }
            }
        }

        /// <summary>
        /// Waits until count requests to the path have come (or the timeout ends) and returns them.
        /// </summary>
        public List<Hit> WaitFor(string path, int count = 1, int timeoutMs = 10000)
        {
            var end = DateTime.UtcNow.AddMilliseconds(timeoutMs);
            lock (_hits)
            {
                while (_hits.Count(h => h.Path == path) < count && DateTime.UtcNow < end)
                    Monitor.Wait(_hits, 50);
                return _hits.Where(h => h.Path == path).ToList();
            }
        }

        public List<Hit> Hits
        {
            get { lock (_hits) return _hits.ToList(); }
        }

        public void Clear()
        {
            lock (_hits) _hits.Clear();
        }

        private void Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = _listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                var request = context.Request;
                var hit = new Hit { Path = request.Url.AbsolutePath, Body = request.Url.Query.TrimStart('?') };
                if (request.HasEntityBody)
                    using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
                        hit.Body = reader.ReadToEnd();
                lock (_hits)
                {
                    _hits.Add(hit);
                    Monitor.PulseAll(_hits);
                }
                byte[] answer = Encoding.ASCII.GetBytes("1");
                try
                {
                    context.Response.ContentLength64 = answer.Length;
                    context.Response.OutputStream.Write(answer, 0, answer.Length);
                    context.Response.Close();
                }
                catch (Exception)
                {
                    // Disposed while answering the last hit a test waited for: nobody is left to answer.
                }
            }
        }

        public void Dispose()
        {
            _listener.Close();
        }
    }
}
