// Stand-in for the Unity engine's web requests: the setting that points every address the code names at this machine,
// and the sending: a request waits for its reply, which the frame loop hands back on the next frame.
// GAME_HOST_MAP="a.example.com=127.0.0.1:8081;*=127.0.0.1": a host is looked up by name, then "*"; a target without
// a port keeps the URL's port. With no entry for a host (or no setting at all) the host becomes 127.0.0.1.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class HostMap
    {
        static Dictionary<string, string> map;
        static readonly HttpClient client = new HttpClient { Timeout = System.Threading.Timeout.InfiniteTimeSpan };

        /// <summary>The URL with its host replaced by the mapped one; file and other non-web URLs are left as they are.</summary>
        public static string Map(string url)
        {
            Uri u;
            if (string.IsNullOrEmpty(url) || !Uri.TryCreate(url, UriKind.Absolute, out u)) return url;
            if (u.Scheme != Uri.UriSchemeHttp && u.Scheme != Uri.UriSchemeHttps) return url;
            string target;
            if (!entries().TryGetValue(u.Host.ToLowerInvariant(), out target) && !entries().TryGetValue("*", out target)) target = "127.0.0.1";
            UriBuilder b = new UriBuilder(u);
            int colon = target.LastIndexOf(':');
            int port;
            if (colon > 0 && int.TryParse(target.Substring(colon + 1), out port)) { b.Host = target.Substring(0, colon); b.Port = port; }
            else b.Host = target;
            return b.Uri.AbsoluteUri;
        }

        static Dictionary<string, string> entries()
        {
            Dictionary<string, string> m = map;
            if (m != null) return m;
            m = new Dictionary<string, string>();
            string s = Environment.GetEnvironmentVariable("GAME_HOST_MAP") ?? string.Empty;
            foreach (string part in s.Split(';'))
            {
                int eq = part.IndexOf('=');
                if (eq > 0) m[part.Substring(0, eq).Trim().ToLowerInvariant()] = part.Substring(eq + 1).Trim();
            }
            return map = m;
        }

        internal sealed class Reply
        {
            public byte[] data = new byte[0];
            public long code;
            public string error;
        }

        /// <summary>Sends the request (to the mapped host, or reads a file:// URL) and waits for its reply, then hands it
        /// to done on the next frame (Engine.Post): frames run faster than real time, so a reply comes a fixed frame
        /// after its request, as the frame loop is deterministic.</summary>
        internal static void Send(string method, string url, byte[] body, string contentType, Dictionary<string, string> headers, int timeoutSeconds, Action<Reply> done)
        {
            Task.Run(async () =>
            {
                Reply r = new Reply();
                try
                {
                    Uri u;
                    if (Uri.TryCreate(url, UriKind.Absolute, out u) && u.IsFile)
                    {
                        if (System.IO.File.Exists(u.LocalPath)) { r.data = System.IO.File.ReadAllBytes(u.LocalPath); r.code = 200; }
                        else r.error = "Cannot read file " + u.LocalPath;
                    }
                    else
                    {
                        HttpRequestMessage m = new HttpRequestMessage(new HttpMethod(method), Map(url));
                        if (body != null)
                        {
                            m.Content = new ByteArrayContent(body);
                            if (!string.IsNullOrEmpty(contentType)) m.Content.Headers.TryAddWithoutValidation("Content-Type", contentType);
                        }
                        if (headers != null)
                            foreach (KeyValuePair<string, string> h in headers)
                                if (!m.Headers.TryAddWithoutValidation(h.Key, h.Value) && m.Content != null) { m.Content.Headers.Remove(h.Key); m.Content.Headers.TryAddWithoutValidation(h.Key, h.Value); }
                        using (var cts = new System.Threading.CancellationTokenSource(TimeSpan.FromSeconds(timeoutSeconds > 0 ? timeoutSeconds : 60)))
                        using (HttpResponseMessage resp = await client.SendAsync(m, cts.Token))
                        {
                            r.code = (long)resp.StatusCode;
                            r.data = await resp.Content.ReadAsByteArrayAsync();
                            if (!resp.IsSuccessStatusCode) r.error = "HTTP/1.1 " + r.code + " " + resp.ReasonPhrase;
                        }
                    }
                }
                catch (Exception e) { r.error = e is OperationCanceledException ? "Request timeout" : e.GetBaseException().Message; r.code = 0; }
                Engine.Post(() => done(r));
            }).Wait();
        }
    }
}
