// Stand-in for the client network library: GameAction (base of the game's Action classes) and ActionFactory.
using System;
using System.Collections.Generic;
using System.Reflection;

/// <summary>One action id: writes its request, decodes its reply, and hands the result on.</summary>
public abstract class GameAction
{
    protected GameAction(int actionId)
    {
        ActionId = actionId;
    }

    public int ActionId { get; private set; }

    /// <summary>The head of the last reply decoded.</summary>
    public PackageHead Head { get; private set; }

    /// <summary>Raised with the result of every reply (asked for or pushed) this action decodes.</summary>
    public event Action<ActionResult> Callback;

    protected virtual void SendParameter(NetWriter writer, ActionParam actionParam)
    {
    }

    protected virtual void DecodePackage(NetReader reader)
    {
    }

    public virtual ActionResult GetResponseData()
    {
        return null;
    }

    internal void WriteRequest(NetWriter writer, ActionParam param)
    {
        SendParameter(writer, param);
    }

    /// <summary>Decodes a reply and gives its result to callback, then to the Callback event.</summary>
    internal void Receive(NetReader reader, Action<ActionResult> callback)
    {
        Head = reader.Head;
        DecodePackage(reader);
        ActionResult result = GetResponseData();
        if (callback != null) callback(result);
        if (Callback != null) Callback(result);
    }
}

/// <summary>Makes the action of an id: the class named "Action" + id among the loaded assemblies, one instance per id.</summary>
public static class ActionFactory
{
    static readonly Dictionary<int, GameAction> made = new Dictionary<int, GameAction>();

    /// <summary>The action for actionId, or null when no class "Action" + actionId exists.</summary>
    public static GameAction Create(int actionId)
    {
        GameAction action;
        lock (made)
        {
            if (made.TryGetValue(actionId, out action)) return action;
        }
        string name = "Action" + actionId;
        foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
        {
            Type t = asm.GetType(name, false);
            if (t == null || t.IsAbstract || !typeof(GameAction).IsAssignableFrom(t)) continue;
            action = (GameAction)Activator.CreateInstance(t, true);
            lock (made)
            {
                made[actionId] = action;
            }
            return action;
        }
        return null;
    }
}
