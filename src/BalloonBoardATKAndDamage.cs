/*
 * Moves a rig made of a balloon root, a Board child and a Board/rope child, each with its own
 * ATKAndDamage, along waypoints with the same per-turn, two-second legs as the single balloon.
 * FixedUpdate ends the run when the animal, board or rope reaches zero Hp. A dead animal or cut
 * rope starts an upward drift, while a broken board releases both the board and root hinges
 * without drifting. The properties cache the component lookups on first use, and BalloonBoardATK
 * is a board whose RefreshBoard does nothing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

internal class BalloonBoardATK : BoardATKAndDamage
{
	public override void RefreshBoard()
	{
	}
}
public class BalloonBoardATKAndDamage : MonoBehaviour
{
	public bool isSpawn;
	public Vector3 spawnPos;
	public int spawnTurn;
	public int id;
	private bool flyAway;
	private Vector3 _posChangeTarget;
	private float _moveTimer;
	private float _sumNeedMoveTime;
	private Vector3 _lastPos;
	private const float flyDuration = 2f;
	public bool aniDeath;
	public GameObject connectAnimal;
	private int PosChangeCounts;
	private ATKAndDamage _aniAtk;
	private ATKAndDamage _boardAtk;
	private ATKAndDamage _ropeAtk;
	private Rigidbody2D _rigi2D;
	public List<Vector2> PosChangeList = new List<Vector2>();
	/// <summary>
	/// The connected animal's damage component, fetched on first use; connectAnimal must already be
	/// assigned.
	/// </summary>
	public ATKAndDamage AniAtk
	{
		get
		{
			bool notCached = this._aniAtk == null;
			if (notCached)
			{
				this._aniAtk = this.connectAnimal.GetComponent<AnimalATKAndDamage>();
			}
			return this._aniAtk;
		}
		set
		{
			this._aniAtk = value;
		}
	}

	public ATKAndDamage BoardAtk
	{
		get
		{
			bool notCached = this._boardAtk == null;
			if (notCached)
			{
				this._boardAtk = base.transform.Find("Board").GetComponent<ATKAndDamage>();
			}
			return this._boardAtk;
		}
		set
		{
			this._boardAtk = value;
		}
	}

	public Rigidbody2D Rigi2D
	{
		get
		{
			bool notCached = this._rigi2D == null;
			if (notCached)
			{
				this._rigi2D = base.GetComponent<Rigidbody2D>();
			}
			return this._rigi2D;
		}
		set
		{
			this._rigi2D = value;
		}
	}

	public ATKAndDamage RopeAtk
	{
		get
		{
			bool notCached = this._ropeAtk == null;
			if (notCached)
			{
				this._ropeAtk = base.transform.Find("Board/rope").GetComponent<ATKAndDamage>();
			}
			return this._ropeAtk;
		}
		set
		{
			this._ropeAtk = value;
		}
	}

	public void FixedUpdate()
	{
        if (GameManager.Instance.GameState == GameState.Pause)
        {
            return;
        }
		bool stillActive = !this.aniDeath;
		if (stillActive)
		{
			bool isMoving = this._moveTimer > 0f;
			if (isMoving)
			{
				this._moveTimer -= Time.fixedDeltaTime;
				// Same interpolation as the single balloon; 1.5 s into a 2 s leg gives t = 0.75.
				this.Rigi2D.position = Vector3.Lerp(this._lastPos, this._posChangeTarget, (this._sumNeedMoveTime - this._moveTimer) / this._sumNeedMoveTime);
			}
			CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat hp = this.AniAtk.Hp;
			bool animalDead = hp <= 0f;
			if (animalDead)
			{
				this.aniDeath = true;
				// The animal's death frees the hinge on Board/rope/down and starts the upward
				// drift.
				base.transform.Find("Board/rope/down").GetComponent<HingeJoint2D>().enabled = false;
				SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_BalloonIconClosed, new Event_CloseBalloonIcon
				{
					id = this.id,
					flyAway = false
				}, false);
				SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_BalloonTweenAniChanged, new Event_BalloonTweenAniChanged
				{
					id = this.id,
					isOpen = false
				}, false);
				this.flyAway = true;
			}
			hp = this.BoardAtk.Hp;
			bool boardBroken = hp <= 0f;
			// A broken board disables both its own hinge and the root's hinge, but leaves flyAway
			// unchanged.
			if (boardBroken)
			{
				this.aniDeath = true;
				base.transform.Find("Board").GetComponent<HingeJoint2D>().enabled = false;
				base.GetComponent<HingeJoint2D>().enabled = false;
				SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_BalloonIconClosed, new Event_CloseBalloonIcon
				{
					id = this.id,
					flyAway = false
				}, false);
				SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_BalloonTweenAniChanged, new Event_BalloonTweenAniChanged
				{
					id = this.id,
					isOpen = false
				}, false);
			}
			hp = this.RopeAtk.Hp;
			bool ropeBroken = hp <= 0f;
			// A cut rope starts the drift without disabling any hinge.
			if (ropeBroken)
			{
				this.aniDeath = true;
				this.flyAway = true;
				SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_BalloonIconClosed, new Event_CloseBalloonIcon
				{
					id = this.id,
					flyAway = false
				}, false);
				SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_BalloonTweenAniChanged, new Event_BalloonTweenAniChanged
				{
					id = this.id,
					isOpen = false
				}, false);
			}
		}
		bool isFlyingAway = this.flyAway;
		// Unlike the single balloon, this drift does not depend on any Hp.
		if (isFlyingAway)
		{
			base.GetComponent<Rigidbody2D>().position += new Vector2(0f, 10f) * Time.fixedDeltaTime;
		}
	}
	public void CheckSpawn()
	{
		// Spawns once, for a living animal, from spawnTurn on, and puts the animal, rope and board
		// into battle together.
		bool cannotSpawn = this.isSpawn || this.connectAnimal.GetComponent<ATKAndDamage>().Hp <= 0f;
		if (!cannotSpawn)
		{
			bool spawnTurnReached = this.spawnTurn <= GameManager.Instance.Turns;
			if (spawnTurnReached)
			{
				this.isSpawn = true;
				this.connectAnimal.GetComponent<AnimalATKAndDamage>().isInBattle = true;
				this.RopeAtk.isInBattle = true;
				this.BoardAtk.isInBattle = true;
				base.transform.position = this.spawnPos;
				this._sumNeedMoveTime = (this._moveTimer = 2f);
				this._posChangeTarget = this.PosChangeList[this.PosChangeCounts];
				this._posChangeTarget = new Vector3(Util.GetMonkeyWorldX(this._posChangeTarget.x), Util.GetMonkeyWorldY(this._posChangeTarget.y), 0f);
				this._lastPos = base.transform.position;
				this.PosChangeCounts++;
				// Reopens the balloon tween 0.5 s after spawning.
				SystemBasis<TimeEventManager>.Instance.InitTimeEvent(TimeEventType.Self_Increase, 0.5f, delegate
				{
					SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_BalloonTweenAniChanged, new Event_BalloonTweenAniChanged
					{
						id = this.id,
						isOpen = true
					}, false);
				}, null).Start();
			}
		}
	}
	public void ApplyFlyWhenTurnsOver()
	{
		// Skips before spawning, after the run ends, and while a leg is still moving.
		bool skip = this.aniDeath || this._moveTimer > 0f || !this.isSpawn;
		if (!skip)
		{
			bool routeFinished = this.PosChangeList.Count <= this.PosChangeCounts;
			if (routeFinished)
			{
				this.aniDeath = true;
				this.flyAway = true;
				SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_BalloonIconClosed, new Event_CloseBalloonIcon
				{
					id = this.id,
					flyAway = true
				}, false);
				SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_BalloonTweenAniChanged, new Event_BalloonTweenAniChanged
				{
					id = ((this != null) ? this.id : 0),
					isOpen = false
				}, false);
				// A surviving animal at route end adds one to _currentballoonLose; no game-over
				// check is made in this method.
				bool animalAlive = this.connectAnimal.GetComponent<ATKAndDamage>().Hp > 0f;
				if (animalAlive)
				{
					GameManager.Instance._currentballoonLose++;
				}
			}
			else
			{
				// Starts the next two-second leg from the current position toward the next
				// converted waypoint.
				this._sumNeedMoveTime = (this._moveTimer = 2f);
				this._posChangeTarget = this.PosChangeList[this.PosChangeCounts];
				this._posChangeTarget = new Vector3(Util.GetMonkeyWorldX(this._posChangeTarget.x), Util.GetMonkeyWorldY(this._posChangeTarget.y), 0f);
				this._lastPos = base.transform.position;
				this.PosChangeCounts++;
			}
		}
	}
}
