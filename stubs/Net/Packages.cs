// Stand-in for the client network library: PackageHead, SocketPackage, HttpPackage.
using System;

/// <summary>The head of a reply: status (0 = ok), message, action id, and the msg id it answers (0 for a push).</summary>
public class PackageHead
{
    public int StatusCode;
    public string Description;
    public int ActionId;
    public int MsgId;
}

/// <summary>One request over a socket: its action, callback and msg id, and the reply's head once it comes.</summary>
public class SocketPackage
{
    public int MsgId;
    public int ActionId;
    public GameAction Action;
    public Action<ActionResult> Callback;
    public bool ShowLoading;
    public float SentAt;
    internal NetConnection Connection;
    public PackageHead Head;
}

/// <summary>A reply over HTTP (for IHttpCallback); this library talks TCP only, so none is made.</summary>
public class HttpPackage
{
    public PackageHead Head;
    public byte[] Body;
}
