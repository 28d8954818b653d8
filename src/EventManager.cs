/*
 * Routes game events to callbacks keyed by EventID, either at once or queued until the next
 * Update. Each ID holds one multicast delegate in a persistent table and one in a one-shot table.
 * _notify invokes the persistent delegate first, then the one-shot delegate, which it then
 * removes. Exceptions from callbacks are caught and logged rather than passed back to the sender.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Carries no data itself; SendEvent also accepts null as the parameter.
/// </summary>
public class EventParam
{

}

public class EventManager : SystemBasis<EventManager>
{
    Dictionary<EventID, EventCallBack> callback_dic = new Dictionary<EventID, EventCallBack>();
    Dictionary<EventID, EventCallBack> callback_oneshot_dic = new Dictionary<EventID, EventCallBack>();

    List<EventInfo> eInfotList = new List<EventInfo>();
    bool _lock;
    bool Locked { get { return _lock; } }

    public void RegisterEvent(EventID _event, EventCallBack _func, bool _oneShot = false)
    {
        if (Locked)
        {
            return;
        }
        Dictionary<EventID, EventCallBack> cb_dic = (_oneShot) ? callback_oneshot_dic : callback_dic;
        if (cb_dic.ContainsKey(_event))
        {
            // Removing before adding keeps the same handler from being subscribed twice to one
            // event.
            cb_dic[_event] -= _func;
            cb_dic[_event] += _func;
        }
        else
        {
            cb_dic.Add(_event, _func);
        }
    }

    public void UnregisterEvent(EventID _event, EventCallBack _func, bool _oneShot = false)
    {
        if (Locked)
        {
            return;
        }
        Dictionary<EventID, EventCallBack> cb_dic = (_oneShot) ? callback_oneshot_dic : callback_dic;
        if (cb_dic.ContainsKey(_event))
        {
            cb_dic[_event] -= _func;
            // Drops the key once no handler is left, so _notify's ContainsKey check is false for
            // that event.
            if (cb_dic[_event] == null)
                cb_dic.Remove(_event);
        }
    }

    public void SendEvent(EventID _event, EventParam _param = null, bool immediately = false)
    {
        if (immediately)
        {
            _notify(_event, _param);
        }
        else
        {
            eInfotList.Add(new EventInfo(_event, _param));
        }
    }

    public override void Update()
    {
        lock (eInfotList)
        {
            // Count is re-read on each pass, so events queued by callbacks during this loop are
            // dispatched in the same flush, before Clear.
            for (int i = 0; i < eInfotList.Count; i++)
            {
                _notify(eInfotList[i].eventId, eInfotList[i].param);
            }
            eInfotList.Clear();
        }

        _lock = false;
    }

    private void _notify(EventID _event, EventParam _param)
    {
        try
        {
            // If a persistent callback throws, the one-shot callbacks for the same event are
            // neither run nor removed on this dispatch.
            if (callback_dic.ContainsKey(_event))
            {
                callback_dic[_event](_param);
            }
            if (callback_oneshot_dic.ContainsKey(_event))
            {
                callback_oneshot_dic[_event](_param);
                callback_oneshot_dic.Remove(_event);
            }
        }
        catch (Exception e)
        {
            LogManager.LogException(new Exception(string.Format("Excute Event CallBack Error: {0},{1}\n{2}", _event.ToString(), e.Message, e.StackTrace)));
        }
    }

    /// <summary>
    /// Holds a queued event and its parameter until Update dispatches it.
    /// </summary>
    class EventInfo
    {
        public EventInfo(EventID _event, EventParam _param)
        {
            eventId = _event;
            param = _param;
        }
        public EventID eventId;
        public EventParam param;
    }
}
