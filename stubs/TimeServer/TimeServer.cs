// Stand-in for the web time servers that WebRequestMonitor asks: a small HTTP server on 127.0.0.1 answering any GET with the current time in Unix milliseconds.
using System;
using System.Net;
using System.Text;
using System.Threading.Tasks;

namespace TimeServer
{
    public sealed class WebTimeServer
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly Func<DateTime> utcNow;

        private WebTimeServer(int port, Func<DateTime> utcNow)
        {
            this.utcNow = utcNow ?? (() => DateTime.UtcNow);
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        }

        /// <summary>Starts answering on the port; utcNow (tests) sets the server's clock, else the machine's.</summary>
        public static WebTimeServer Start(int port, Func<DateTime> utcNow = null)
        {
            WebTimeServer server = new WebTimeServer(port, utcNow);
            server.listener.Start();
            Task.Run(server.Serve);
            return server;
        }

        public void Stop()
        {
            listener.Close();
        }

        private async Task Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await listener.GetContextAsync();
                }
                catch (Exception)
                {
                    return;
                }
                long ms = (long)(utcNow() - DateTime.UnixEpoch).TotalMilliseconds;
                byte[] body = Encoding.ASCII.GetBytes(ms.ToString());
                context.Response.ContentType = "text/plain";
                context.Response.ContentLength64 = body.Length;
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }
    }
}
