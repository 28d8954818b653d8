/*
 * Moves a balloon carrying a connected animal along waypoints, one two-second leg per turn, and
 * ends the run when the animal dies, the route runs out or the balloon is destroyed. CheckSpawn
 * starts it when its spawn turn arrives, ApplyFlyWhenTurnsOver queues each next leg, and
 * FixedUpdate interpolates the position and watches the animal's Hp. HUD icons and tweens are
 * driven by balloon events keyed by id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BalloonATKAndDamage : ATKAndDamage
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
	public List<Vector2> PosChangeList = new List<Vector2>();
	public override void OnDeath(DamageType damageType)
	{
		base.OnDeath(damageType);
		// Destroying the balloon also kills the animal it carries and hides the rope and balloon
		// on the _cannotSee layer.
		this.connectAnimal.GetComponent<ATKAndDamage>().Hp = 0f;
		SystemBasis<ParticleManager>.Instance.CreateParticleEffect(base.transform, 102, false, false, true);
		SystemBasis<AudioManager>.Instance.play(AudioFile.deathClipOfMonster2, Vector3.zero, 1f, false);
        base.transform.Find("rope").gameObject.layer = LayerMask.NameToLayer(Layers._cannotSee);
		base.transform.Find("Balloon").gameObject.layer = LayerMask.NameToLayer(Layers._cannotSee);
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
				// t is the elapsed fraction of the leg; 0.5 s left of 2 s gives 0.75. Vector3.Lerp
				// clamps t, so overshooting on the last step stays at the target.
				base.GetComponent<Rigidbody2D>().position = Vector3.Lerp(this._lastPos, this._posChangeTarget, (this._sumNeedMoveTime - this._moveTimer) / this._sumNeedMoveTime);
			}
			CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat hp = this.connectAnimal.GetComponent<AnimalATKAndDamage>().Hp;
			// When the animal's Hp reaches zero, the rope hinge is released, the icon closes and
			// the balloon drifts up; aniDeath stops this from firing again.
			bool animalDead = hp <= 0f;
			if (animalDead)
			{
				this.aniDeath = true;
				base.transform.Find("rope").GetComponent<HingeJoint2D>().enabled = false;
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
		}
		bool isFlyingAway = this.flyAway && this.Hp > 0f;
		if (isFlyingAway)
		{
			// Rises 10 units per second, only while the balloon itself still has Hp.
			base.GetComponent<Rigidbody2D>().position += new Vector2(0f, 10f) * Time.fixedDeltaTime;
		}
	}
	public void CheckSpawn()
	{
		// Spawns once, only while the animal is alive and from spawnTurn on; PosChangeList must
		// hold at least one point.
		bool cannotSpawn = this.isSpawn || this.connectAnimal.GetComponent<ATKAndDamage>().Hp <= 0f;
		if (!cannotSpawn)
		{
			bool spawnTurnReached = this.spawnTurn <= GameManager.Instance.Turns;
			if (spawnTurnReached)
			{
				this.isSpawn = true;
				this.connectAnimal.GetComponent<AnimalATKAndDamage>().isInBattle = true;
				this.isInBattle = true;
				base.transform.position = this.spawnPos;
				this._sumNeedMoveTime = (this._moveTimer = 2f);
				this._posChangeTarget = this.PosChangeList[this.PosChangeCounts];
				// Stored waypoints are converted to world coordinates before becoming the leg
				// target.
				this._posChangeTarget = new Vector3(Util.GetMonkeyWorldX(this._posChangeTarget.x), Util.GetMonkeyWorldY(this._posChangeTarget.y), 0f);
				this._lastPos = base.transform.position;
				this.PosChangeCounts++;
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
		// Nothing happens before spawning, after the run has ended, or while a leg is still
		// moving.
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
				// An animal that survives the whole route counts as a lost balloon, and the
				// game-over check runs.
				bool animalAlive = this.connectAnimal.GetComponent<ATKAndDamage>().Hp > 0f;
				if (animalAlive)
				{
					GameManager.Instance._currentballoonLose++;
					GameManager.Instance.CheckBalloonGameOver();
				}
			}
			else
			{
				this._sumNeedMoveTime = (this._moveTimer = 2f);
				this._posChangeTarget = this.PosChangeList[this.PosChangeCounts];
				this._posChangeTarget = new Vector3(Util.GetMonkeyWorldX(this._posChangeTarget.x), Util.GetMonkeyWorldY(this._posChangeTarget.y), 0f);
				this._lastPos = base.transform.position;
				this.PosChangeCounts++;
			}
		}
	}
}
