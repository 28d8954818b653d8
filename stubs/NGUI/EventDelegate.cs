// Stand-in for NGUI: EventDelegate, a callback kept in lists (button clicks, tween ends, input submits).
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate
{
    public delegate void Callback();

    MonoBehaviour mTarget;
    string mMethodName;
    Callback mCallback;
    public bool oneShot = false;

    public EventDelegate() { }
    public EventDelegate(Callback call) { Set(call); }
    public EventDelegate(MonoBehaviour target, string methodName) { Set(target, methodName); }

    public MonoBehaviour target { get { return mTarget; } set { mTarget = value; mCallback = null; } }
    public string methodName { get { return mMethodName; } set { mMethodName = value; mCallback = null; } }

    public bool isValid
    {
        get { return mCallback != null || (mTarget != null && !string.IsNullOrEmpty(mMethodName)); }
    }

    public bool isEnabled
    {
        get
        {
            if (mCallback != null)
            {
                MonoBehaviour mb = mCallback.Target as MonoBehaviour;
                return ReferenceEquals(mb, null) || (mb != null && mb.enabled);
            }
            return mTarget != null && mTarget.enabled;
        }
    }

    void Set(Callback call)
    {
        mCallback = call;
        mTarget = call == null ? null : call.Target as MonoBehaviour;
        mMethodName = call == null ? null : call.Method.Name;
    }

    public void Set(MonoBehaviour target, string methodName)
    {
        mCallback = null;
        mTarget = target;
        mMethodName = methodName;
    }

    public bool Execute()
    {
        if (mCallback != null)
        {
            MonoBehaviour mb = mCallback.Target as MonoBehaviour;
            if (!ReferenceEquals(mb, null) && mb == null) return false;
            mCallback();
            return true;
        }
        if (mTarget != null && !string.IsNullOrEmpty(mMethodName))
        {
            Engine.call(mTarget, mMethodName);
            return true;
        }
        return false;
    }

    public void Clear() { mTarget = null; mMethodName = null; mCallback = null; }

    public override bool Equals(object obj)
    {
        if (obj == null) return !isValid;
        Callback cb = obj as Callback;
        if (cb != null)
        {
            if (mCallback != null) return mCallback.Equals(cb);
            return mTarget == cb.Target as MonoBehaviour && mMethodName == cb.Method.Name;
        }
        EventDelegate del = obj as EventDelegate;
        if (del == null) return false;
        if (mCallback != null && del.mCallback != null) return mCallback.Equals(del.mCallback);
        return mTarget == del.mTarget && mMethodName == del.mMethodName;
    }

    public override int GetHashCode() { return mMethodName == null ? 0 : mMethodName.GetHashCode(); }

    public override string ToString()
    {
        if (mTarget != null) return mTarget.GetType().Name + "/" + mMethodName;
        return mMethodName;
    }

    /// <summary>Runs every valid delegate of the list; one-shot ones are removed after running.</summary>
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        for (int i = 0; i < list.Count; )
        {
            EventDelegate del = list[i];
            if (del == null) { ++i; continue; }
            // NGUI wraps this call in a try/catch and logs the exception, so later delegates still
            // run; here an exception from one delegate escapes and the rest of the list is
            // skipped.
            del.Execute();
            if (i >= list.Count) break;
            if (list[i] != del) continue;
            if (del.oneShot) { list.RemoveAt(i); continue; }
            ++i;
        }
    }

    public static EventDelegate Set(List<EventDelegate> list, Callback callback)
    {
        if (list == null) return null;
        EventDelegate del = new EventDelegate(callback);
        list.Clear();
        list.Add(del);
        return del;
    }

    public static void Set(List<EventDelegate> list, EventDelegate del)
    {
        if (list == null) return;
        list.Clear();
        list.Add(del);
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback) { return Add(list, callback, false); }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
    {
        if (list == null) return null;
        foreach (EventDelegate d in list) if (d != null && d.Equals(callback)) return d;
        EventDelegate del = new EventDelegate(callback);
        del.oneShot = oneShot;
        list.Add(del);
        return del;
    }

    public static void Add(List<EventDelegate> list, EventDelegate ev) { Add(list, ev, ev.oneShot); }

    public static void Add(List<EventDelegate> list, EventDelegate ev, bool oneShot)
    {
        if (list == null || ev == null) return;
        foreach (EventDelegate d in list) if (d != null && d.Equals(ev)) return;
        // For a delegate given by target and method name, NGUI adds a new copy that carries the
        // oneShot flag; this stub sets oneShot on the caller's own instance and adds that same
        // object.
        ev.oneShot = oneShot;
        list.Add(ev);
    }

    public static bool Remove(List<EventDelegate> list, Callback callback)
    {
        if (list == null) return false;
        for (int i = 0; i < list.Count; ++i)
            if (list[i] != null && list[i].Equals(callback)) { list.RemoveAt(i); return true; }
        return false;
    }

    public static bool Remove(List<EventDelegate> list, EventDelegate ev)
    {
        if (list == null) return false;
        for (int i = 0; i < list.Count; ++i)
            if (list[i] != null && list[i].Equals(ev)) { list.RemoveAt(i); return true; }
        return false;
    }
}
