// Stand-in for the client network library: NetWriter, the server address setting and a request's key/value pairs.
using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>Collects an action's request parameters as strings; the frame layout is in Net.cs.</summary>
public class NetWriter
{
    readonly List<KeyValuePair<string, string>> pairs = new List<KeyValuePair<string, string>>();

    /// <summary>The server address the game last set ("host:port", a scheme and path allowed); Net connects to its port.</summary>
    public static string Url { get; private set; }

    public static void SetUrl(string url)
    {
        Url = url;
        Net.Instance.AddressChanged();
    }

    public void writeInt32(string key, int value)
    {
        pairs.Add(new KeyValuePair<string, string>(key, value.ToString(CultureInfo.InvariantCulture)));
    }

    /// <summary>escape: the old HTTP form's URL-escaping; values travel raw here.</summary>
    public void writeString(string key, string value, bool escape = false)
    {
        pairs.Add(new KeyValuePair<string, string>(key, value ?? string.Empty));
    }

    internal IList<KeyValuePair<string, string>> Pairs { get { return pairs; } }

    /// <summary>The request frame: length, action id, msg id, pair count, then each key and value.</summary>
    public byte[] ToFrame(int actionId, int msgId)
    {
        FrameBuilder b = new FrameBuilder();
        b.Int(actionId);
        b.Int(msgId);
        b.Int(pairs.Count);
        foreach (KeyValuePair<string, string> p in pairs)
        {
            b.Str(p.Key);
            b.Str(p.Value);
        }
        return b.ToFrame();
    }
}
