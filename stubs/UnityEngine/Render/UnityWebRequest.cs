// Stand-in for the Unity engine: UnityWebRequest (UnityEngine.Networking). Real HTTP through HostMap (hosts mapped
// to this machine); the operation it returns is done on the frame after the reply arrives.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        readonly Dictionary<string, string> headers = new Dictionary<string, string>();
        UnityWebRequestAsyncOperation operation;

        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }

        public string url { get; set; }
        public string method { get; set; }
        public int timeout { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public bool isDone { get; private set; }
        public string error { get; private set; }
        public long responseCode { get; private set; }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri, "GET") { downloadHandler = new DownloadHandlerBuffer() };
        }

        public void SetRequestHeader(string name, string value) { headers[name] = value; }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (operation != null) return operation;
            operation = new UnityWebRequestAsyncOperation(this);
            HostMap.Send(method, url, null, null, headers, timeout, r =>
            {
                responseCode = r.code;
                error = r.error;
                if (downloadHandler != null) downloadHandler.receive(r.data);
                isDone = true;
                operation.isDone = true;
            });
            return operation;
        }
        /// <summary>The older name of SendWebRequest.</summary>
        public UnityWebRequestAsyncOperation Send() { return SendWebRequest(); }
        /// <summary>
        /// Does nothing here, where Unity releases the request's native memory.
        /// </summary>
        public void Dispose() { }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequestAsyncOperation(UnityWebRequest request) { webRequest = request; }
        public UnityWebRequest webRequest { get; private set; }
    }

    public class DownloadHandler : IDisposable
    {
        byte[] bytes = new byte[0];
        internal void receive(byte[] data) { bytes = data ?? new byte[0]; }
        public byte[] data { get { return bytes; } }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }
        public void Dispose() { }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler { }
}
