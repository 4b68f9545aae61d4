// Replacement for the internet time server the daily reward asks: a tiny HTTP server on loopback.
// Every answer is an empty 200 whose standard Date header carries the current time.
using System;
using System.Net;
using System.Threading.Tasks;

namespace TimeServer
{
    public static class Server
    {
        /// <summary>
        /// Starts answering on the prefix, e.g. "http://localhost:5089/", until the listener is stopped.
        /// </summary>
        public static HttpListener Start(string prefix)
        {
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            Task.Run(() =>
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
                    context.Response.Headers["Date"] = DateTime.UtcNow.ToString("r");
                    context.Response.StatusCode = 200;
                    context.Response.Close();
                }
            });
            return listener;
        }

        public static void Main(string[] args)
        {
            string port = args.Length > 0 ? args[0] : (Environment.GetEnvironmentVariable("TIME_SERVER_PORT") ?? "5089");
            Start("http://localhost:" + port + "/");
            Console.WriteLine("Time server on http://localhost:" + port + "/ (Ctrl+C to stop)");
            Task.Delay(-1).Wait();
        }
    }
}
