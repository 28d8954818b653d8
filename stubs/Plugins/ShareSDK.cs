// Stand-in for ShareSDK (cn.sharesdk.unity3d): no share platforms here. ShowShareContentEditor logs the content as
// shared and reports Success through shareHandler on the next frame, unless a test's own call has set the next state
// (NextStateForTest: Cancel or Fail).
using System.Collections;
using System.Text;
using UnityEngine;

namespace cn.sharesdk.unity3d
{
    public enum PlatformType
    {
        Unknown = 0,
        Facebook = 10,
        Twitter = 11,
        WeChat = 22,
        WeChatMoments = 23,
        QQ = 24
    }

    public enum ResponseState
    {
        Begin = 0,
        Success = 1,
        Fail = 2,
        Cancel = 3
    }

    public delegate void EventHandler(int reqID, ResponseState state, PlatformType type, Hashtable data);

    public class ShareContent
    {
        readonly Hashtable content = new Hashtable();

        public void SetTitle(string title) { content["title"] = title; }
        public void SetText(string text) { content["text"] = text; }
        public void SetUrl(string url) { content["url"] = url; }
        public void SetShareType(int type) { content["type"] = type; }
        public Hashtable GetContent() { return content; }
    }

    public class ShareSDK : MonoBehaviour
    {
        /// <summary>For tests only: how the next share ends (reset after it).</summary>
        public static ResponseState NextStateForTest = ResponseState.Success;

        public EventHandler shareHandler;
        int reqID;

        /// <summary>
        /// No share editor appears in this stub: the content is only logged, and the chosen
        /// platform is passed back unchanged to shareHandler.
        /// </summary>
        public int ShowShareContentEditor(PlatformType platform, ShareContent content)
        {
            int id = ++reqID;
            ResponseState state = NextStateForTest;
            NextStateForTest = ResponseState.Success;
            Debug.Log("ShareSDK share to " + platform + ": " + MiniJSON.jsonEncode(content.GetContent()));
            Engine.Post(() =>
            {
                Hashtable result = new Hashtable();
                // A failure here carries only this fixed message and an empty stack, not the error
                // data a real share platform sends back.
                if (state == ResponseState.Fail) { result["msg"] = "no share platform here"; result["stack"] = ""; }
                if (shareHandler != null) shareHandler(id, state, platform, result);
            });
            return id;
        }
    }

    /// <summary>JSON text of Hashtables, lists, strings, numbers and booleans.</summary>
    public static class MiniJSON
    {
        public static string jsonEncode(object json)
        {
            StringBuilder sb = new StringBuilder();
            encode(json, sb);
            return sb.ToString();
        }

        static void encode(object v, StringBuilder sb)
        {
            if (v == null) { sb.Append("null"); return; }
            if (v is bool) { sb.Append((bool)v ? "true" : "false"); return; }
            if (v is string) { str((string)v, sb); return; }
            IDictionary d = v as IDictionary;
            if (d != null)
            {
                sb.Append('{');
                bool first = true;
                foreach (DictionaryEntry e in d)
                {
                    if (!first) sb.Append(',');
                    first = false;
                    str(e.Key.ToString(), sb);
                    sb.Append(':');
                    encode(e.Value, sb);
                }
                sb.Append('}');
                return;
            }
            IEnumerable list = v as IEnumerable;
            if (list != null)
            {
                sb.Append('[');
                bool first = true;
                foreach (object o in list)
                {
                    if (!first) sb.Append(',');
                    first = false;
                    encode(o, sb);
                }
                sb.Append(']');
                return;
            }
            if (v is System.IFormattable) { sb.Append(((System.IFormattable)v).ToString(null, System.Globalization.CultureInfo.InvariantCulture)); return; }
            str(v.ToString(), sb);
        }

        static void str(string s, StringBuilder sb)
        {
            sb.Append('"');
            foreach (char c in s)
            {
                switch (c)
                {
                    case '"': sb.Append("\\\""); break;
                    case '\\': sb.Append("\\\\"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    default:
                        if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4"));
                        else sb.Append(c);
                        break;
                }
            }
            sb.Append('"');
        }
    }
}
