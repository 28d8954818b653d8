/*
 * Runs countdown timers driven by the per-frame Update of a SystemBasis singleton. InitTimeEvent
 * creates a TimedEvent and adds it to the shared list, and the caller must call Start on it. Each
 * frame, the manager drops events marked deleted, then updates a copy of the list. A TimedEvent
 * calls its tick handler when elapsed time enters a new whole second and its end handler once it
 * passes its trigger time, then marks itself deleted. Init and Release both clear the list and add
 * a never-ending per-second EID_SecondTicking timer.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;



public class TimedEvent
{
	public TimedEvent()
	{
	}
	
	public TimedEvent(int _id, float second, EventHandler end_handler, EventHandler tick_handler)
	{
		f_CurTime = 0;
		f_LastTime = 0;
		f_TriggerTime = second;
		n_EventId = _id;
		tick = tick_handler;
		end = end_handler;
	}
	
	public void Start()
	{
		b_Tricking = true;
	}
	
	/// <summary>
	/// Tick fires when the whole-second part of elapsed time grows, so going from 2.9 to 3.05 fires
	/// it once, and a jump from 2.9 to 5.1 also fires it only once. End fires only when elapsed
	/// time is strictly greater than the trigger time.
	/// </summary>
	public void Update(float deltaTime)
	{
		if (!b_Tricking)
			return;

		f_CurTime += deltaTime;
		
		if ((int)f_CurTime > (int)f_LastTime)
		{
			if (tick != null)
				tick(this);
		}
		
		if (f_CurTime > f_TriggerTime)
		{
			b_Tricking = false;
			
			if (end != null)
				end(this);
			
			b_IsMarkedDeleted = true;
		}
		f_LastTime = (int)f_CurTime;
	}
	
	public void Stop()
	{
		b_Tricking = false;
	}
	
	public void Continue()
	{
		b_Tricking = true;
	}
	
	/// <summary>
	/// Only marks the event; TimeEventManager removes it at the start of its next Update.
	/// </summary>
	public void Delete()
	{
		b_IsMarkedDeleted = true;
	}

	/// <summary>
	/// 重置倒计时
	/// </summary>
	public void Restart()
	{
		// The deleted mark is not cleared, so an event that has ended or been deleted is still
		// removed.
		b_Tricking = true;
		f_CurTime = 0;
		f_LastTime = 0;
	}
	
	/// <summary>
	/// Takes effect on the next Update; a value below the elapsed time ends the event then.
	/// </summary>
	public void ResetTriggerTime(float second)
	{
		f_TriggerTime = second;
	}
	
	public delegate void EventHandler(TimedEvent param);
	public event EventHandler tick;
	public event EventHandler end;
	
	public int CurrentTime { get { return (int)f_CurTime; } }
	public bool B_IsMarkedDeleted { get { return b_IsMarkedDeleted; } }
	public int EventId {get{return n_EventId;} set{n_EventId = value;}}
	
	private bool b_Tricking = false;
	private float f_CurTime = 0;
	private float f_LastTime = 0;
	private float f_TriggerTime = 0;
	private bool b_IsMarkedDeleted = false;
	private int n_EventId = -1;
}



public class TimeEventManager : SystemBasis<TimeEventManager>
{
	int robot_tick_count = 0;
	int self_increase_type_id = 200000;

	public List<TimedEvent> TimedEventList
	{
		get { return _timedEventList; }
		set { _timedEventList = value; }
	}

	List<TimedEvent> _timedEventList = new List<TimedEvent>();

	void HandleBefore()
	{
		_timedEventList.RemoveAll((t) => { return t.B_IsMarkedDeleted; });
	}

	public override void Update()
	{
		HandleBefore();

		// Iterating a copy lets handlers add or delete events during the pass; new events wait for
		// the next frame, and ones deleted mid-pass are skipped below.
		IEnumerator<TimedEvent> enumerator = new List<TimedEvent>(_timedEventList).GetEnumerator();
		while(enumerator.MoveNext())
		{
			if(!enumerator.Current.B_IsMarkedDeleted)
			{
				enumerator.Current.Update(Time.deltaTime);
			}
		}
	}

	public override void Init()
	{
		base.Init();
		self_increase_type_id = 200000;
		_timedEventList.Clear();
		// float.MaxValue keeps this timer from ending, so it sends EID_SecondTicking each whole
		// second; Start is needed because new events do not run until started.
		InitTimeEvent(TimeEventType.TICK_TIME_EVENT_ID, float.MaxValue, null, 
		              (TimedEvent param) =>
		              {
			SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_SecondTicking);
		}).Start();
	}

	public override void Release()
	{
		base.Release();
		self_increase_type_id = 200000;
		_timedEventList.Clear();
		// Repeats Init's reset, so the per-second tick runs again after Release.
		InitTimeEvent(TimeEventType.TICK_TIME_EVENT_ID, float.MaxValue,
		              null,
		              (TimedEvent param) =>
		              {
			SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_SecondTicking);
		}).Start();
	}

	/// <summary>
	/// Inits the battle.
	/// </summary>
	public void InitBattle()
	{
		// Removes events with an id above 100000 at once rather than marking them; every
		// Self_Increase id, from 200001 up, falls in this range.
		for(int i=_timedEventList.Count-1;i>=0;i--)
		{
			if(_timedEventList[i].EventId > 100000)
			{
				_timedEventList.RemoveAt(i);
			}
		}
	}
	
	/// <summary>
	/// Releases the battle.
	/// </summary>
	public void ReleaseBattle()
	{
		for(int i=_timedEventList.Count-1;i>=0;i--)
		{
			if(_timedEventList[i].EventId > 100000)
			{
				_timedEventList.RemoveAt(i);
			}
		}
	}
	public bool HasEvent(TimeEventType eType)
	{
		// Also finds events marked deleted but not yet removed by Update.
		TimedEvent te = _timedEventList.Find((t)=>{return t.EventId == (int)eType;});

		return te != null;
	}

	/// <summary>
	/// Several events can share one id, since only Self_Increase gets unique ids, so the group
	/// methods below act on every match.
	/// </summary>
	public List<TimedEvent> GetTimeEventByID(TimeEventType eType)
	{
		return _timedEventList.FindAll((t)=>{
			return t.EventId == (int)eType;
		});
	}
	
	public void StopAllTimeEventByID(TimeEventType eType)
	{
		GetTimeEventByID(eType).ForEach((t)=>{
			t.Stop();
		});
	}
	
	public void DeleteAllTimeEventByID(TimeEventType eType)
	{
		GetTimeEventByID(eType).ForEach((t)=>{
			t.Delete();
		});
	}
	
	public void RestartAllTimeEventByID(TimeEventType eType)
	{
		GetTimeEventByID(eType).ForEach((t)=>{
			t.Restart();
		});
	}
	
	public void ResumeAllTimeEventByID(TimeEventType eType)
	{
		GetTimeEventByID(eType).ForEach((t)=>{
			t.Continue();
		});
	}
	
	public void ResetTimeEventTimeByID(TimeEventType eType, float fResetTime)
	{
		GetTimeEventByID(eType).ForEach((t)=>{
			t.ResetTriggerTime(fResetTime);
		});
	}
	
	/// <summary>
	/// Self_Increase events get ids 200001, 200002 and so on from a counter that Init resets, while
	/// other types use the enum value as the id.
	/// </summary>
	public TimedEvent InitTimeEvent(TimeEventType eType, float fDuration, TimedEvent.EventHandler end, TimedEvent.EventHandler tick = null)
	{
		int _id = (int)eType;
		if(eType == TimeEventType.Self_Increase)
		{
			_id = ++self_increase_type_id;
		}
		TimedEvent te = new TimedEvent(_id, fDuration, end, tick);
		_timedEventList.Add(te);
		return te;
	}


}
