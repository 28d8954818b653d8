// Stand-in for the Unity engine: WWW. Real HTTP through HostMap (hosts mapped to this machine); a WWW
// is a yield instruction that waits until the reply has been handed back on the frame loop.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        byte[] bytesValue = new byte[0];
        Texture2D textureValue;
        AssetBundle bundleValue;

        public WWW(string url) : this(url, null, null) { }
        public WWW(string url, byte[] postData) : this(url, postData, null) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            string type = null;
            Dictionary<string, string> rest = new Dictionary<string, string>();
            if (headers != null)
                foreach (KeyValuePair<string, string> h in headers)
                    if (string.Equals(h.Key, "Content-Type", StringComparison.OrdinalIgnoreCase)) type = h.Value; else rest[h.Key] = h.Value;
            if (postData != null && type == null) type = "application/x-www-form-urlencoded";
            HostMap.Send(postData == null ? "GET" : "POST", url, postData, type, rest, 0, r =>
            {
                bytesValue = r.data ?? new byte[0];
                error = r.error;
                isDone = true;
            });
        }

        public string url { get; private set; }
        public bool isDone { get; private set; }
        /// <summary>
        /// Jumps from 0 to 1 when the reply is in, where Unity reports the download's progress in
        /// between.
        /// </summary>
        public float progress { get { return isDone ? 1f : 0f; } }
        public string error { get; private set; }
        public override bool keepWaiting { get { return !isDone; } }

        public byte[] bytes { get { return bytesValue; } }
        public string text { get { return Encoding.UTF8.GetString(bytesValue); } }
        public Texture2D texture
        {
            get
            {
                // Built on the first read and the same texture is returned after that, where Unity
                // makes a new Texture2D on each read.
                if (textureValue == null) { textureValue = new Texture2D(2, 2); textureValue.LoadImage(bytesValue); }
                return textureValue;
            }
        }
        public AssetBundle assetBundle
        {
            get
            {
                if (bundleValue == null && isDone && error == null) bundleValue = AssetBundle.LoadFromMemory(bytesValue);
                return bundleValue;
            }
        }

        public void Dispose() { }
    }
}
