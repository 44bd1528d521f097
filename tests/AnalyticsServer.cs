/*
 * A fake HTTP endpoint for the tests: it listens on a free loopback port, keeps every request body
 * in arrival order and answers each request with one fixed status. The constructor sets
 * OPENSEARCH_API_URL to the listener's address before it returns, so code that reads the variable
 * afterwards posts here. Dispose closes the listener.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;

namespace Tests
{
    /// <summary>
    /// Stands in for the OpenSearch server on loopback; OPENSEARCH_API_URL points the client at it.
    /// </summary>
    internal sealed class AnalyticsServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly ConcurrentQueue<string> bodies = new ConcurrentQueue<string>();

        public AnalyticsServer(int status = 200)
        {
            // Port 0 lets the OS choose a free port; the probe reads it and then releases it for
            // the HttpListener to take.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var url = $"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}/";
            probe.Stop();
            listener.Prefixes.Add(url);
            listener.Start();
            Environment.SetEnvironmentVariable("OPENSEARCH_API_URL", url);
            // Requests are handled one at a time on the thread pool while the listener is
            // listening.
            Task.Run(async () =>
            {
                while (listener.IsListening)
                {
                    var context = await listener.GetContextAsync();
                    // The body is stored before the response is closed, so Bodies already holds it
                    // when the client gets its status.
                    bodies.Enqueue(new StreamReader(context.Request.InputStream).ReadToEnd());
                    context.Response.StatusCode = status;
                    context.Response.Close();
                }
            });
        }

        /// <summary>
        /// A snapshot in arrival order; later requests don't change an array that has already been
        /// returned.
        /// </summary>
        public string[] Bodies => bodies.ToArray();

        public string WaitForBody()
        {
            // If no body arrives within ten seconds, SpinUntil gives up and FirstOrDefault returns
            // null.
            SpinWait.SpinUntil(() => !bodies.IsEmpty, 10000);
            return Bodies.FirstOrDefault();
        }

        public void Dispose()
        {
            listener.Close();
        }
    }
}
