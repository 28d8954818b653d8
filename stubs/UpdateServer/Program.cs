// Stand-in for the game's resource update server (the addresses in src/VersionInfo.cs): a plain static file server
// on 127.0.0.1 (port: env GAME_UPDATE_PORT, default 8180) answering each GET with the file at that path under a
// folder of test data (the first argument, default files/ beside the program): the version file, the asset index,
// and the files the index lists under resources/. A path that names no file gets 404. Each request is logged.
using System;
using System.IO;
using System.Net;
using System.Threading;

namespace UpdateServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port;
            if (!int.TryParse(Environment.GetEnvironmentVariable("GAME_UPDATE_PORT"), out port)) port = 8180;
            string folder = args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "files");
            HttpListener listener = Start(folder, port);
            Console.WriteLine("update server on 127.0.0.1:" + port + ", serving " + Path.GetFullPath(folder));
            Thread.Sleep(Timeout.Infinite);
            listener.Stop();
            return 0;
        }

        /// <summary>Starts serving the folder on 127.0.0.1:port, a request at a time, on a background thread.</summary>
        public static HttpListener Start(string folder, int port)
        {
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            string root = Path.GetFullPath(folder);
            Thread thread = new Thread(() =>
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
                    Answer(context, root);
                }
            });
            thread.IsBackground = true;
            thread.Start();
            return listener;
        }

        static void Answer(HttpListenerContext context, string root)
        {
            string path = Path.GetFullPath(Path.Combine(root, Uri.UnescapeDataString(context.Request.Url.AbsolutePath).TrimStart('/')));
            bool found = context.Request.HttpMethod == "GET" && path.StartsWith(root + Path.DirectorySeparatorChar) && File.Exists(path);
            byte[] body = found ? File.ReadAllBytes(path) : new byte[0];
            context.Response.StatusCode = found ? 200 : 404;
            context.Response.ContentLength64 = body.Length;
            try
            {
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
            catch (Exception)
            {
            }
            Console.WriteLine(context.Response.StatusCode + " " + context.Request.HttpMethod + " " + context.Request.Url.AbsolutePath);
        }
    }
}
