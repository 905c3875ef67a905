// Stand-in for the remote-configuration server, which can't be had here: an HttpListener on
// 127.0.0.1 (a free port) that answers each request with the configuration JSON it holds, or with
// status 500 while it holds none, and records the path and query of every request. Point
// CleanMyPC.Settings.RemoteConfigurationSettings.ServerUrl (or DebugServerUrl) at its Url.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace CleanMyPC.RemoteConfiguration
{
    public sealed class RemoteConfigurationServerStandIn : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly List<string> requests = new List<string>();

        public RemoteConfigurationServerStandIn(string configuration)
        {
            Configuration = configuration;
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Url = "http://127.0.0.1:" + port + "/remote-configuration/";
            listener.Prefixes.Add(Url);
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public string Url { get; private set; }

        /// <summary>
        /// The JSON served; null makes the server answer 500.
        /// </summary>
        public string Configuration { get; set; }

        public string[] Requests
        {
            get { lock (requests) return requests.ToArray(); }
        }

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }

                lock (requests)
                    requests.Add(context.Request.Url.PathAndQuery);

                string body = Configuration;
                if (body == null)
                {
                    context.Response.StatusCode = 500;
                }
                else
                {
                    byte[] bytes = Encoding.UTF8.GetBytes(body);
                    context.Response.ContentType = "application/json";
                    context.Response.ContentLength64 = bytes.Length;
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                }
                context.Response.Close();
            }
        }

        public void Dispose()
        {
            listener.Close();
        }
    }
}
