/*
 * Runs a thrown weapon in a two-sided, turn-based battle. InitWeaponData sets it up from a
 * TableWeapons row and from the shooting animal's buffs, OnFly launches it, and Rigidbody2D
 * physics moves it. Trigger or collision contacts then either bounce it back through CheckRebound
 * or damage the target through TakeDamage. TakeDamage multiplies the running coefficient ATNCOE by
 * a per-target-type base attack and a chain of situational factors. OnGetProp can swap the weapon
 * for another prefab, split it through OnFenShen, or set round flags on GameManager. DrawTrack
 * previews the flight path before the shot, using pooled point objects.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
/// <summary>
/// Several virtual hooks have empty or minimal bodies here: Start, ResetStateWhenRebound,
/// OnTimerDestroy and CheckATN. Subclasses can override them to add behaviour at those points.
/// </summary>
public class Weapon : MonoBehaviour {

	#region 价值,攻击力
	/// <summary>
	/// 不同层对武器速度的修正值
	/// </summary>
	protected float _velocity = 44.6f;
	/// <summary>
	/// Number of seconds desTimer must reach before Update destroys the weapon. InitWeaponData
	/// fills it from data.destory_time.
	/// </summary>
	public float _destoryTime = 2f;
	[HideInInspector]
	public float desTimer = -1f;
	[HideInInspector]
	public WeaponATN _weaponATN;
	/// <summary>
	/// Running damage multiplier that starts at 1. InitWeaponData multiplies it by level and battle
	/// factors and a turtle rebound multiplies it again. It becomes 0 during CheckGotoNextTurn or
	/// after the check in OnTakeDamageOver. Split copies receive a scaled copy of it.
	/// </summary>
	protected float ATNCOE = 1;
	/// <summary>
	/// This class never assigns it, so it stays 1 here and only matters if a subclass changes it.
	/// </summary>
	protected float damageCOE =1;
	public DamageType _damageType;
	/// <summary>
	/// Objects this weapon has damaged. A balloon already in the list is not hit again through its
	/// rope. The list is cleared on each rebound, and a count of 1 right after a hit marks the
	/// weapon's first victim.
	/// </summary>
	protected List<GameObject> _damageList = new List<GameObject>();
	/// <summary>
	/// When true, every contact after the first damaging hit is ignored.
	/// </summary>
	public bool _attackOnce;	
	[HideInInspector]
	public Transform _attacker;
	[HideInInspector]
	public Transform _animal_reboundFrom;
	#endregion

	/// <summary>
	/// When true, Update schedules OnFenShen as soon as the weapon crosses
	/// GameDefines._centerLineX.
	/// </summary>
	public bool _canFenShen;
	/// <summary>
	/// Position saved in LateUpdate. While it is still Vector3.zero the center-line crossing test
	/// is skipped, so nothing happens on the first frame.
	/// </summary>
	protected Vector3 lastPos = Vector3.zero;
	public int WeaponID;
	[HideInInspector]
	public int _onFlyAudioID;
	/// <summary>
	/// Makes sure the SpecialGameType.冰块 freeze in OnTakeDamageOver is applied at most once per
	/// weapon.
	/// </summary>
	private bool isAddBingKuai;

	/// <summary>
	/// Row from TableWeapons. Several methods load it lazily when it is still null, each using a
	/// different id.
	/// </summary>
	public DataWeapons data;
	[HideInInspector]
	public bool isHighAttack;
	private float dis;
	private float disCounter;

	/// <summary>
	/// While true, FixedUpdate cancels gravity so the weapon flies straight. The first hit clears
	/// it, and CopyWeapon passes it on to copies.
	/// </summary>
	[HideInInspector]
	public bool giveG;
	/// <summary>
	/// The three eat_ flags are set only when a DamageType.松果 weapon picks up a prop. They postpone
	/// the prop's effect until OnFenShen picks which prefab to spawn.
	/// </summary>
	private bool eat_fenshen;
	private bool eat_bingdong;
	private bool eat_huoqiu;
	/// <summary>
	/// Real time of the last hit that spawned effects. OnHit skips any hit that comes within 0.1 s
	/// of it.
	/// </summary>
	private float last_hit_time;

	#region 伤害计算逻辑
	/// <summary>
	/// 伤害立即结算一次目标
	/// 当然这个伤害指的是刀劈(但是突刺插入目标可以怎么打)
	/// </summary>
	protected bool _firstIn = true;
	[HideInInspector]
	public WeaponState weaponState;
	#endregion

	private Rigidbody2D _rigidbody2D;
	/// <summary>
	/// Fetches the component lazily and caches it on first read. The setter replaces the cached
	/// reference.
	/// </summary>
	public Rigidbody2D _Rigidbody2D {
		get {
			if (_rigidbody2D == null) {
				_rigidbody2D = GetComponent<Rigidbody2D>();
			}
			return _rigidbody2D;
		}
		set {
			_rigidbody2D = value;
		}
	}

	/// <summary>
	/// Pause freezes only the extra forces added here. It does not stop the physics engine.
	/// </summary>
	public virtual void FixedUpdate() {
		if (GameManager.Instance.GameState == GameState.Pause) {
			return;
		}

		if (giveG) {
			// This force equals minus gravity times mass times gravityScale, so it exactly cancels
			// the weapon's weight on each physics step.
			_Rigidbody2D.AddForce(-Physics2D.gravity * _Rigidbody2D.mass * _Rigidbody2D.gravityScale);
		}

		// UpdateMoon runs after the giveG force. When both apply, the weapon is left with plain
		// reversed gravity plus the cancellation.
		UpdateMoon();
	}

	public virtual void Awake() {
		// Applied once when the object is created. Clones made by OnFenShen are scaled again here,
		// but OnFenShen then overwrites their localScale from the parent's scale.
		transform.localScale *= GameDefines.WorldSizeCoe;
	}

	public void SetATNCOE(float coe) {
		ATNCOE = coe;
	}

	/// <summary>
	/// Damage pipeline for a single contact. The order is: attack-once gate, rebound test (a
	/// rebounding target takes no damage), one-time first-hit actions, CheckBuff, product of
	/// multipliers, takeDamage, OnHit, then OnTakeDamageOver.
	/// </summary>
	public void TakeDamage(GameObject enemy) {
		if (_firstIn == false && _attackOnce)
			return;

		// A match here also starts CancelRebound on the hit animal, so that animal's rebound buff
		// is used up.
		if (IsRebound(enemy.transform))
			return;

		if (_firstIn) {
			_firstIn = false;
			giveG = false;

			// The scared side is whichever half of the field the weapon is in, measured against
			// the center line. Every animal on that side with Hp above 0 gets OnScare.
			List<GameObject> scareList = GameManager.Instance._leftAnimalList;
			if (transform.position.x > GameDefines._centerLineX) {
				scareList = GameManager.Instance._rightAnimalList;
			}

			foreach (GameObject go in scareList) {
				AnimalATKAndDamage animal = go.GetComponent<AnimalATKAndDamage>();
				if (animal.Hp > 0) {
					animal.OnScare();
				}
			}

			OnFirstTakeDamage();
			weaponState = WeaponState.Hit;
		}

		CheckBuff(enemy);
		float thisAttackATN = CheckATN();
		// Worked example: ATNCOE 1.2, animal base attack 100, level factor 1.1 and all other
		// factors 1 give 1.2 × 100 × 1.1 = 132 damage.
		thisAttackATN *= GetDamageByType(enemy.transform) * damageCOE * GetSpiritDamageCOE(enemy) * GetNewbeeDamageCOE() * GetTurnsCOE() * GetLevelCOE();
		takeDamage(thisAttackATN, enemy);
		OnHit();
		OnTakeDamageOver(enemy);
	}

	/// <summary>
	/// Returns 1 in three cases: the battle level bonus is off, it is a live PVP match against a
	/// real player, or it is a replay where both user ids are set. The last two apply only when
	/// RealRolesPVPLevelActive is false. Otherwise it adds 1% for each point of TableExp power the
	/// attacker's side has over the other side.
	/// </summary>
	protected float GetLevelCOE() {
		if (!GameConfige.AddLevelValueInBattle) {
			return 1f;
		}

		if (GameConfige._isPVP && !GameConfige.isReplay && !GameConfige._isPlayWithAI && !GameDefines.RealRolesPVPLevelActive) {
			return 1f;
		}

		if (GameConfige.isReplay && PlayerData.Instance._leftUserID != 0 && PlayerData.Instance._rightUserID != 0 && !GameDefines.RealRolesPVPLevelActive) {
			return 1f;
		}

		bool attackerAtLeft = GameManager.Instance._leftAnimalList.Contains(_attacker.gameObject);
		float levelCOE = 1f;
		if (attackerAtLeft) {
			// Example: left power 30 and right power 20 give a left attacker 1 + 10 × 0.01 = 1.1
			// and a right attacker 0.9.
			levelCOE = 1f + (TableExp.Instance.GetData(PlayerData.Instance._leftLevel).power - TableExp.Instance.GetData(PlayerData.Instance._rightLevel).power) * 0.01f;
		}else {
			levelCOE = 1f + (TableExp.Instance.GetData(PlayerData.Instance._rightLevel).power - TableExp.Instance.GetData(PlayerData.Instance._leftLevel).power) * 0.01f;
		}

		// Against an AI or in a replay, an attacker on the side named by _isPlayWithAIAtLeft loses
		// AI_HP_COE percent. For example, AI_HP_COE = 20 turns 1.1 into 0.88.
		if (GameConfige._isPVP && (GameConfige._isPlayWithAI || GameConfige.isReplay)) {
			if (GameConfige._isPlayWithAIAtLeft && attackerAtLeft) {
				levelCOE *= 1f - GameConfige.AI_HP_COE * 0.01f;
			}else if (!GameConfige._isPlayWithAIAtLeft && GameManager.Instance._rightAnimalList.Contains(_attacker.gameObject)) {
				levelCOE *= 1f - GameConfige.AI_HP_COE * 0.01f;
			}
		}

		// Clamps the result to [0.6, 1.4]. For example, 1.55 becomes 1.4 and 0.5 becomes 0.6.
		levelCOE = Mathf.Max(0.6f, levelCOE);
		levelCOE = Mathf.Min(1.4f, levelCOE);
		return levelCOE;
	}

	/// <summary>
	/// Runs before damage on every hit that reaches this point. If the weapon carries the 缩小 prop
	/// and the target is an animal, the target gets a three-count buff entry with zero damage. Its
	/// scale, and its face's scale, are multiplied by 0.65 each time this runs.
	/// </summary>
	public virtual void CheckBuff(GameObject enemy) {
		AnimalATKAndDamage animal = enemy.GetComponent<AnimalATKAndDamage>();
		if (_getSmallBuff && animal) {
			animal.AddContinueDamage(new ContinueDamageInfo() { _damage = 0, _damageCounts = 3, _buffType = (int)BuffType.缩小, _firstIn = false }, false);
			enemy.transform.localScale *= 0.65f;
			if (animal._face != null) {
				animal._face.ChangeScale(Vector3.one * 0.65f);
			}
		}
	}

	#region virtual function
	/// <summary>
	/// 重载函数做的判定内容不一定与基类相同
	/// </summary>
	public virtual void OnTriggerEnter2D(Collider2D collision) {
		// Contacts during CheckGotoNextTurn still go through, but any damage worked out from this
		// point on is 0.
		if (GameManager.Instance.GameState == GameState.CheckGotoNextTurn) {
			ATNCOE = 0;
		}

		if (_firstIn == false && _attackOnce)
			return;

		// Runs on every contact that passes the gate. It may flip the weapon's layer and relaunch
		// it before any damage is dealt.
		CheckRebound(collision.transform,_attacker);

		// In the base handler the only damage path is a BalloonRope contact. The damage goes to
		// the rope's balloon, unless that balloon is already in _damageList.
		BalloonRope br = collision.GetComponent<BalloonRope>();
		if (br && !_damageList.Contains(br.balloon.gameObject)) {
			TakeDamage(br.balloon.gameObject);
		}
	}
	/// <summary>
	/// 重载函数做的判定内容不一定与基类相同
	/// </summary>
	public virtual void OnCollisionEnter2D(Collision2D collision) {
		// Same rules as OnTriggerEnter2D, applied to solid collisions. The rope is looked up
		// through collision.transform.
		if (GameManager.Instance.GameState == GameState.CheckGotoNextTurn) {
			ATNCOE = 0;
		}

		if (_firstIn == false && _attackOnce)
			return;

		CheckRebound(collision.transform,_attacker);

		BalloonRope br = collision.transform.GetComponent<BalloonRope>();
		if (br && !_damageList.Contains(br.balloon.gameObject)) {
			TakeDamage(br.balloon.gameObject);
		}
	}

	/// <summary>
	/// Handles only colliders whose parent carries AnimalATKAndDamage. A weapon on _leftStone
	/// checks the right list; any other layer checks the left list. When that parent has a rebound
	/// buff, the weapon moves to the other stone layer, gets a new velocity, and its countdown and
	/// damage list are reset.
	/// </summary>
	public virtual void CheckRebound(Transform collision, Transform attacker) {
		if (collision.transform.parent != null && collision.transform.parent.GetComponent<AnimalATKAndDamage>()) {
			List<GameObject> _checkList = GameManager.Instance._leftAnimalList;
			if (gameObject.layer == LayerMask.NameToLayer(Layers._leftStone)) {
				_checkList = GameManager.Instance._rightAnimalList;
			}
			if (_checkList.Contains(collision.transform.parent.gameObject) && IsRebound(collision.transform.parent)) {
				if (gameObject.layer == LayerMask.NameToLayer(Layers._rightStone)) {
					gameObject.layer = LayerMask.NameToLayer(Layers._leftStone);

					// The particle id depends on whether the buff is the turtle kind and whether
					// the animal's real id is above GameDefines._infiniteID. The layer change is
					// what makes the weapon count as the other side's from now on.
					if (GameManager.Instance.IsObjGetBuff(collision.transform.parent.gameObject,BuffType.乌龟反弹)) {
						if (collision.transform.parent.GetComponent<ATKAndDamage>().GetObjRealID() > GameDefines._infiniteID) {
							SystemBasis<ParticleManager>.Instance.CreateParticleEffect(collision, 166, true, false);
						}else {
							SystemBasis<ParticleManager>.Instance.CreateParticleEffect(collision, 155, true, false);
						}
					}else {
						SystemBasis<ParticleManager>.Instance.CreateParticleEffect(collision, 136, true, false);
					}

				}else if (gameObject.layer == LayerMask.NameToLayer(Layers._leftStone)) {
					gameObject.layer = LayerMask.NameToLayer(Layers._rightStone);

					if (GameManager.Instance.IsObjGetBuff(collision.transform.parent.gameObject,BuffType.乌龟反弹)) {
						if (collision.transform.parent.GetComponent<ATKAndDamage>().GetObjRealID() > GameDefines._infiniteID) {
							SystemBasis<ParticleManager>.Instance.CreateParticleEffect(collision, 167, true, false);
						}else {
							SystemBasis<ParticleManager>.Instance.CreateParticleEffect(collision, 156, true, false);
						}
					}else {
						SystemBasis<ParticleManager>.Instance.CreateParticleEffect(collision, 137, true, false);
					}
				}

				Vector3 dir = Util.GetReboundDir(this, collision.transform.parent,_animal_reboundFrom.GetComponent<AnimalATKAndDamage>().GetBodyTrans());
				// Rounds each component to two decimals, so (0.7071, -0.7071) becomes (0.71,
				// -0.71) before it is scaled by velocityCOE.
				dir = new Vector3( (float)Math.Round(dir.x,2), (float)Math.Round(dir.y, 2), (float)Math.Round(dir.z, 2) );

				GameRoot.AddVelocity(_Rigidbody2D,dir * velocityCOE);

				CameraManager.Instance._lockWeaponFlyCam = false;

				// Restarting the countdown gives the bounced weapon a new lifetime. A YeZhuWeapon
				// starts at 0.5, so it expires 0.5 s sooner.
				desTimer = GetComponent<YeZhuWeapon>() ? 0.5f : 0;
				// Clearing the list lets the bounced weapon damage targets it has already hit.
				_damageList.Clear();

				_animal_reboundFrom = collision.transform.parent;

				// Applied at most once per weapon, and only for the turtle buff. Multiplier =
				// level × 0.03 + 0.07, with 3 added to the level when the real id is above
				// _infiniteID. So level 5 gives 0.22 and the boosted level 8 gives 0.31. A plain
				// 反弹 bounce still sets the flag, which stops any later turtle bounce from applying
				// the multiplier.
				if (!_hasSetReboundATN) {
					AnimalATKAndDamage _animalATKAndDamage = collision.transform.parent.GetComponent<AnimalATKAndDamage>();
					if (_animalATKAndDamage != null && GameManager.Instance.IsObjGetBuff(collision.transform.parent.gameObject,BuffType.乌龟反弹)) {
						int level = (int)_animalATKAndDamage.Level;
						if (_animalATKAndDamage.GetObjRealID() > GameDefines._infiniteID) {
							level += 3;
						}

						ATNCOE *= (level * 0.03f + 0.07f);
					}

					_hasSetReboundATN = true;
				}

				SystemBasis<AudioManager>.Instance.play(AudioFile.Potato_Cry);
				ResetStateWhenRebound();
			}
		}
	}

	bool _hasSetReboundATN;

	/// <summary>
	/// With no argument, returns true if any animal in the list chosen by turn parity has either
	/// rebound buff, and cancels nothing. With an argument, checks that object and then its parent.
	/// Each match starts a new CancelRebound coroutine on the animal that matched.
	/// </summary>
	protected bool IsRebound(Transform obj = null) {
		if (obj == null) {
			List<GameObject> _list = GameManager.Instance._leftAnimalList;
			if (GameManager.Instance.Turns % 2 == 0) {
				_list = GameManager.Instance._rightAnimalList;
			}

			foreach (GameObject go in _list) {
				if (GameManager.Instance.IsObjGetBuff(go,BuffType.反弹)
					|| GameManager.Instance.IsObjGetBuff(go,BuffType.乌龟反弹)) {
					return true;
				}
			}
		}else {
			if (obj.GetComponent<AnimalATKAndDamage>()) {
				if (GameManager.Instance.IsObjGetBuff(obj.gameObject,BuffType.反弹)
					||GameManager.Instance.IsObjGetBuff(obj.gameObject,BuffType.乌龟反弹)) {

					if (GameManager.Instance.IsObjGetBuff(obj.gameObject,BuffType.乌龟反弹) ||
						GameManager.Instance.IsObjGetBuff(obj.gameObject,BuffType.反弹)) {
						StartCoroutine(CancelRebound(obj));
					}

					return true;
				}
			}

			if (obj.parent != null && obj.parent.GetComponent<AnimalATKAndDamage>()) {
				if (GameManager.Instance.IsObjGetBuff(obj.parent.gameObject,BuffType.反弹)
					||GameManager.Instance.IsObjGetBuff(obj.parent.gameObject,BuffType.乌龟反弹)) {

					if (GameManager.Instance.IsObjGetBuff(obj.parent.gameObject,BuffType.乌龟反弹) ||
						GameManager.Instance.IsObjGetBuff(obj.parent.gameObject,BuffType.反弹)) {
						StartCoroutine(CancelRebound(obj.parent));
					}

					return true;
				}
			}
		}

		return false;
	}

	/// <summary>
	/// The rebound buff stays in place for 0.15 s, so other contacts within that window still
	/// bounce. It then zeroes the counts of both rebound buff entries and asks the animal to drop
	/// them. The coroutine runs on this weapon, so it ends early if the weapon is destroyed first.
	/// </summary>
	IEnumerator CancelRebound(Transform obj) {
		yield return new WaitForSeconds(0.15f);

		for (int i = 0; i < obj.GetComponent<AnimalATKAndDamage>()._continueDamageList.Count; i++) {
			ContinueDamageInfo cdi = obj.GetComponent<AnimalATKAndDamage>()._continueDamageList[i];
			if (cdi._buffType == (int)BuffType.乌龟反弹 || cdi._buffType == (int)BuffType.反弹) {
				cdi._damageCounts = 0;
			}
		}

		obj.GetComponent<AnimalATKAndDamage>().CheckCancelBuff(BuffType.乌龟反弹);
		obj.GetComponent<AnimalATKAndDamage>().CheckCancelBuff(BuffType.反弹);
	}

	/// <summary>
	/// The base version returns ATNCOE unchanged. Subclasses can override it to start the damage
	/// product from a different value.
	/// </summary>
	public virtual float CheckATN() {
		float thisAttackATN = ATNCOE;

		return thisAttackATN;
	}

	/// <summary>
	/// Deals the damage through the target's ATKAndDamage and records the target. For certain
	/// tutorial stages, numbered by offset from _newStageStartID, the first object damaged sends a
	/// tutorial talk event chosen by weapon type and target type.
	/// </summary>
	public virtual void takeDamage(float _thisAttackATN, GameObject enemy) {
		enemy.GetComponent<ATKAndDamage>().TakeDamage(_thisAttackATN, _damageType);
		_damageList.Add(enemy);

		// 提示
		if (_damageType == DamageType.石头 && _damageList.Count == 1) {
			if (enemy.GetComponent<StringATKAndDamage>()) {
				if (GameConfige.stageID == GameDefines._newStageStartID + 1) {
					SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_AddTutotialTalk, new EventAddTutorialTalk() { type = TutorialStageTalkType.第二关石头的第一次伤害砸中绳子 });
				}else if (GameConfige.stageID == GameDefines._newStageStartID + 3) {
					SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_AddTutotialTalk, new EventAddTutorialTalk() { type = TutorialStageTalkType.第四关石头的第一次伤害砸中绳子 });
				}
			}

			if (enemy.GetComponent<BoardATKAndDamage>()) {
				if (GameConfige.stageID == GameDefines._newStageStartID + 1) {
					SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_AddTutotialTalk, new EventAddTutorialTalk() { type = TutorialStageTalkType.第二关石头的第一次伤害砸中棍子 });
				}
			}
		}

		if (_damageType == DamageType.飞镖 && _damageList.Count == 1) {
			if (enemy.GetComponent<BoardATKAndDamage>()) {
				if (GameConfige.stageID == GameDefines._newStageStartID + 2) {
					SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_AddTutotialTalk, new EventAddTutorialTalk() { type = TutorialStageTalkType.第三关猫咪的第一次伤害击中棍子 });
				}else if (GameConfige.stageID == GameDefines._newStageStartID + 3) {
					SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_AddTutotialTalk, new EventAddTutorialTalk() { type = TutorialStageTalkType.第四关猫咪的第一次伤害击中棍子 });
				}
			}

			if (enemy.GetComponent<AnimalATKAndDamage>()) {
				if (GameConfige.stageID == GameDefines._newStageStartID + 2) {
					SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_AddTutotialTalk, new EventAddTutorialTalk() { type = TutorialStageTalkType.第三关猫咪的第一次伤害击中动物 });
				}else if (GameConfige.stageID == GameDefines._newStageStartID + 3) {
					SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_AddTutotialTalk, new EventAddTutorialTalk() { type = TutorialStageTalkType.第四关猫咪的第一次伤害击中动物 });
				}
			}
		}
	}

	/// <summary>
	/// Speed = defaultValue × jump factor × √WorldSizeCoe × √(|gravity| / 30) × √gravityScale.
	/// Example: 44.6 with WorldSizeCoe 1, gravity magnitude 30 and gravityScale 1 stays 44.6. A
	/// positive jump count makes it 66.9, and gravityScale 4 doubles the speed.
	/// </summary>
	public virtual void SetVelocityCOE(float defaultValue) {
		int juji_times = GameManager.Instance._rightJuJiTimes;
		if (GameManager.Instance.Turns % 2 == 0) {
			juji_times = GameManager.Instance._leftJuJiTimes;
		}
		float coe = 1f;
		// Even turns read the left jump count and odd turns the right. HuiXuanBiao and HeMaWeapon
		// never get the 1.5 boost.
		if (juji_times > 0 && !GetComponent<HuiXuanBiao>() && !GetComponent<HeMaWeapon>()) {
			coe = 1.5f;
		}
		// 速度同样依赖引力和武器自身重力
		float _gravityCOE = 1f;
		if (_Rigidbody2D != null) {
			_gravityCOE = Mathf.Pow(_Rigidbody2D.gravityScale / 1f,0.5f);
		}
		_velocity = defaultValue * coe * Mathf.Pow(GameDefines.WorldSizeCoe,0.5f) * Mathf.Pow(Physics2D.gravity.magnitude / 30f,0.5f) * _gravityCOE;
	}

	public float velocityCOE {
		get {
			return _velocity;
		}
	}

	/// <summary>
	/// Vertical acceleration used by the track preview. Example: gravity.y = -30 and scale 1 give
	/// -30, and under 月亮 give +30. This matches UpdateMoon, which adds twice the opposite force, so
	/// gravity is reversed.
	/// </summary>
	public float gravityWeapon {
		get {
			if (_Rigidbody2D != null) {
				if (GameConfige._specialTypeList.Contains(SpecialGameType.月亮)) {
					return Physics2D.gravity.y * _Rigidbody2D.gravityScale * -1;
				}
				return Physics2D.gravity.y * _Rigidbody2D.gravityScale;
			}
			return Physics2D.gravity.y;
		}
	}

	/// <summary>
	/// Must run before OnFly, since OnFly and GetShanYangCOE read _attacker. It also reads the
	/// weapon's current layer in GetRestAnimalCountsDamageCOE, so the caller needs to set the layer
	/// first.
	/// </summary>
	public virtual void InitWeaponData(int treeLayer, int objLayer,Transform shotAnimal, Transform animalReboundFrom, int spiritID,bool initParticle = true, bool playInitWeaponAudio = false) {
		if (data == null) {
			data = TableWeapons.Instance.GetData(WeaponID);
		}

		// ATN
		_attacker = shotAnimal;

		//检测自己身下是否被添加过力量buff
		AnimalATKAndDamage aAD = shotAnimal.GetComponent<AnimalATKAndDamage>()	;
		int buffCounts = aAD.GetAnimalBuffCounts(BuffType.猩猩之力);
		int shanyangCount = aAD.GetAnimalBuffCounts(BuffType.山羊之力);

		// The level factor adds 1% for each point returned by Util.GetObjLevelValue. A value of 15
		// gives × 1.15.
		float animalLevelCOE = 1 + (Util.GetObjLevelValue(aAD.GetObjRealID(),(int)aAD.Level ) ) * 0.01f;
		ATNCOE *= animalLevelCOE;

		// Each 猩猩之力 stack adds 50% to every base attack, so two stacks double it.
		_weaponATN.attackAnimalATN = data.base_atn_to_animal * (1 + 0.5f * buffCounts) * GetShanYangCOE();
		_weaponATN.attackBoardATN = data.base_atn_to_board * (1 + 0.5f * buffCounts) * GetShanYangCOE();
		_weaponATN.attackKnotATN = data.base_atn_to_knot * (1 + 0.5f * buffCounts) * GetShanYangCOE();
		_weaponATN.attackStringATN = data.base_atn_to_rope * (1 + 0.5f * buffCounts) * GetShanYangCOE();
		_weaponATN.attackBalloomATN = data.base_atn_to_balloon * (1 + 0.5f * buffCounts) * GetShanYangCOE();
		_weaponATN.attackStoneATN = data.base_atn_to_stone * (1 + 0.5f * buffCounts) * GetShanYangCOE();

		SetVelocityCOE(data.velocityCOE);

		_destoryTime = data.destory_time;
		weaponState = WeaponState.WaitForShot;
		_animal_reboundFrom = animalReboundFrom;

		// In PVP outside the 狙击 special mode, a positive jump count for the current side gives ×
		// 1.2.
		int juji_times = GameManager.Instance._rightJuJiTimes;
		if (GameManager.Instance.Turns % 2 == 0) {
			juji_times = GameManager.Instance._leftJuJiTimes;
		}

		float _jujiCOE = 1f;
		if (GameConfige._isPVP && GameConfige._specialTypeList.Contains(SpecialGameType.狙击) == false) {
			_jujiCOE = juji_times > 0 ? 1.2f : 1f;
		}

		// All factors are multiplied together, so any factor of 0 cancels the weapon's damage.
		ATNCOE *= GetRestAnimalCountsDamageCOE() * GetTreeLayerDamageCOE(objLayer, treeLayer) *
			GetKuangNuBuffCOE(shotAnimal.gameObject) * GetAnimalDebuffDamageCOE(shotAnimal.gameObject) * _jujiCOE * GameManager.Instance.GetTuZiATNCOE(GameManager.Instance.Turns % 2 == 0, aAD) * GetAIDamageCOE() * GetWuShiDaoCOE(shotAnimal);

		if (initParticle) {
			 // Drag effects use the shooter's WeaponID. OnFlyParticle ends them at launch.
			 OnDrag(shotAnimal.GetComponent<AnimalATKAndDamage>().WeaponID);
		}

		_onFlyAudioID = data.on_fly_audio_id;

		// Example: one 猩猩之力 stack and one 山羊之力 stack scale the weapon by 1 + 0.25 + 0.5 = 1.75.
		transform.localScale *= (1 + 0.25f * buffCounts + 0.5f * shanyangCount);
	}

	/// <summary>
	/// Instantiate carries only serialized fields, so runtime values such as ATNCOE and _velocity
	/// are copied here by hand. The damage list, _firstIn, data, layer and _canFenShen are not
	/// copied. The caller sets layer and _canFenShen.
	/// </summary>
	protected void CopyWeapon(Weapon copeFrom, Weapon copyTo, Transform animalReboundFrom) {
		copyTo.ATNCOE = copeFrom.ATNCOE;
		copyTo._weaponATN.attackAnimalATN = copeFrom._weaponATN.attackAnimalATN;
		copyTo._weaponATN.attackBoardATN = copeFrom._weaponATN.attackBoardATN;
		copyTo._weaponATN.attackKnotATN = copeFrom._weaponATN.attackKnotATN;
		copyTo._weaponATN.attackStringATN = copeFrom._weaponATN.attackStringATN;
		copyTo._weaponATN.attackBalloomATN = copeFrom._weaponATN.attackBalloomATN;
		copyTo._weaponATN.attackStoneATN = copeFrom._weaponATN.attackStoneATN;
		copyTo._velocity = copeFrom._velocity;
		copyTo._destoryTime = copeFrom._destoryTime;
		copyTo._attacker = copeFrom._attacker;
		copyTo._animal_reboundFrom = animalReboundFrom;
		copyTo.ATNCOE = copeFrom.ATNCOE;
		copyTo.giveG = copeFrom.giveG;
	}

	/// <summary>
	/// Starts the lifetime countdown and removes the shooter's 猩猩之力 buff, which InitWeaponData has
	/// already read into the attack values. It also swaps drag effects for trail effects, clears
	/// the aiming dots, and plays the fly sound when its id is not 0.
	/// </summary>
	public virtual void OnFly() {
		desTimer = 0;
		weaponState = WeaponState.Flying;

		_attacker.GetComponent<AnimalATKAndDamage>().CancelAnimalBuff(BuffType.猩猩之力);
		OnFlyParticle();
		DestoryTrack();

		if (_onFlyAudioID != 0) {
			SystemBasis<AudioManager>.Instance.play((AudioFile)_onFlyAudioID);
		}
	}

	/// <summary>
	/// Ends every drag effect registered in the battle scene. Trail effects are added to
	/// Fly_effects_id, which is how OnHit can later remove them. Effect ids of 0 or less are
	/// skipped.
	/// </summary>
	public virtual void OnFlyParticle() {
		if (data == null) {
			data = TableWeapons.Instance.GetData(WeaponID);
		}

		BattleScene battle_scene = SystemBasis<SceneLoadManager>.Instance.CurrentScene as BattleScene;
		if (battle_scene == null) {
			return;
		}

		for (int i = 0; i < battle_scene.Drag_effects_id.Count; i++) {
			SystemBasis<ParticleManager>.Instance.EndParticleEffect(battle_scene.Drag_effects_id[i]);
		}

		int[] trail_effects = data.trail_effects;
		for (int i= 0; i < trail_effects.Length; i ++) {
			if (trail_effects[i] > 0)
				battle_scene.Fly_effects_id.Add(SystemBasis<ParticleManager>.Instance.CreateParticleEffect(transform, trail_effects[i], true, true));
		}
	}

	/// <summary>
	/// Maps the number of living animals on the weapon's side to a factor: 1→2, 2→1.5, 3→1.2,
	/// 4→1.1, 5→1.05, 6→1.0. Any other count falls through the default and is returned unchanged. A
	/// weapon on neither stone layer keeps the starting 1 and so gets 2. In Stage_stone the right
	/// side also counts _stageInitDeathAnimal.
	/// </summary>
	float GetRestAnimalCountsDamageCOE() {
		float animalCount = 1;
		if (gameObject.layer == LayerMask.NameToLayer(Layers._rightStone)) {
			if (GameConfige._gameType == GameType.Stage_stone) {
				animalCount = GameManager.Instance._stageInitDeathAnimal + GameManager.Instance.RightAliveAnimalCount;
			}else {
				animalCount = GameManager.Instance.RightAliveAnimalCount;
			}

		}else if (gameObject.layer == LayerMask.NameToLayer(Layers._leftStone)) {
			animalCount = GameManager.Instance.LeftAliveAnimalCount;
		}else {
			LogManager.LogWarning("武器不在左右层");
		}


		switch ((int)animalCount) {
		case 1:
			animalCount = 2;
			break;
		case 2:
			animalCount = 1.5f;
			break;
		case 3:
			animalCount = 1.2f;
			break;
		case 4:
			animalCount = 1.1f;
			break;
		case 5:
			animalCount = 1.05f;
			break;
		case 6:
			animalCount = 1.0f;
			break;
		default:
			break;
		}

		return animalCount;
	}

	/// <summary>
	/// Applies only in a live PVP match against the AI. It returns AI_ATTACK_COE when the turn
	/// parity matches the AI's side: odd turns with the AI on the left, even turns with it on the
	/// right.
	/// </summary>
	float GetAIDamageCOE() {
		if (GameConfige._isPVP && !GameConfige.isReplay && GameConfige._isPlayWithAI) {
			if ((GameConfige._isPlayWithAIAtLeft && GameManager.Instance.Turns % 2 != 0) 
				||(!GameConfige._isPlayWithAIAtLeft && GameManager.Instance.Turns % 2 == 0)) {
				return GameConfige.AI_ATTACK_COE;
			}
		}

		return 1f;
	}

	/// <summary>
	/// Gives 1.25 when the object the shooter hangs from has ObjIndex typeID 10011 and the shooter
	/// is the only living animal left on its side.
	/// </summary>
	float GetWuShiDaoCOE(Transform shotAnimal) {
		float _coe = 1f;
		Transform _handTrans = shotAnimal.GetComponent<ATKAndDamage>()._hangTrans;
		if (_handTrans != null && _handTrans.parent != null && _handTrans.parent.GetComponent<ObjIndex>()) {
			if (_handTrans.parent.GetComponent<ObjIndex>().typeID == 10011) {
				if (GameManager.Instance._leftAnimalList.Contains(shotAnimal.gameObject)) {
					if (GameManager.Instance.LeftAliveAnimalCount == 1) {
						_coe = 1.25f;
					}
				}else {
					if (GameManager.Instance.RightAliveAnimalCount == 1) {
						_coe = 1.25f;
					}
				}
			}
		}

		return _coe;
	}

	/// <summary>
	/// Factor from tree id and layer. Tree 1: layer 3→1, layer 2→0.8. Tree 2 adds layer 4→1.2. Tree
	/// 3: layer 4→1.2, layer 2→0.8, layer 1→0.6. Any other pairing, such as tree 3 with layer 3,
	/// logs an error and keeps 1. Right-side objects in Stage_stone always get 1.
	/// </summary>
	float GetTreeLayerDamageCOE(int objLayer, int treeLayer) {
		if (objLayer == LayerMask.NameToLayer(Layers._right) && GameConfige._gameType == GameType.Stage_stone) {
			return 1;
		}

		int treeID = 1;
		float treeLayerCOE = 1f;
		if (objLayer == LayerMask.NameToLayer(Layers._left)) {
			treeID = PlayerData.Instance.GetLeftTreeID();
		}else {
			treeID = PlayerData.Instance.GetRightTreeID();
		}

		if (treeID == 1) {
			if (treeLayer == 3) {
				treeLayerCOE = 1;
			}else if (treeLayer == 2) {
				treeLayerCOE = 0.8f;
			}else {
				LogManager.LogError("不被期待的层级");
			}
		}else if (treeID == 2) {
			if (treeLayer == 4) {
				treeLayerCOE = 1.2f;
			}else if (treeLayer == 3) {
				treeLayerCOE = 1;
			}else if (treeLayer == 2) {
				treeLayerCOE = 0.8f;
			}else {
				LogManager.LogError("不被期待的层级");
			}
		}else if (treeID == 3) {
			if (treeLayer == 4) {
				treeLayerCOE = 1.2f;
			}else if (treeLayer == 2) {
				treeLayerCOE = 0.8f;
			}else if (treeLayer == 1) {
				treeLayerCOE = 0.6f;
			}else {
				LogManager.LogError("不被期待的层级");
			}
		}else {
			LogManager.LogError("不被期待的类型");
		}
		return treeLayerCOE;
	}

	/// <summary>
	/// A shooter carrying 缩小 deals only 20% damage.
	/// </summary>
	float GetAnimalDebuffDamageCOE(GameObject attacker) {
		if (GameManager.Instance.IsObjGetBuff(attacker, BuffType.缩小)) {
			return 0.2f;
		}
			
		return 1f;
	}

	/// <summary>
	/// Uses the _damage of the shooter's first 狂怒 entry directly as the multiplier, or 1 if it has
	/// none.
	/// </summary>
	float GetKuangNuBuffCOE(GameObject attacker) {
		foreach (ContinueDamageInfo cdi in attacker.GetComponent<ATKAndDamage>()._continueDamageList) {
			if (cdi._buffType == (int)BuffType.狂怒) {
				return (float)cdi._damage;
			}
		}

		return 1f;
	}

	/// <summary>
	/// Applies only on even turns of 6 or more. It covers live PVP when SumBattleTimesFromBeginning
	/// is exactly 5, and non-PVP stage 104. Factor = 1 + (Turns/2 − 2) × 0.25 with integer
	/// division, so turn 6 gives 1.25 and turn 10 gives 1.75. The PVP case jumps to 10 once Turns
	/// is above 19.
	/// </summary>
	float GetNewbeeDamageCOE() {
		float coe = 1f;
		if (GameManager.Instance.Turns % 2 == 0 && GameManager.Instance.Turns >= 6) {
			if (GameConfige._isPVP && !GameConfige.isReplay && (PlayerData.Instance.SumBattleTimesFromBeginning == 5)) {
				coe = 1f + (GameManager.Instance.Turns / 2 + 1 - 3) * 0.25f;
				if (GameManager.Instance.Turns > 19) {
					coe = 10f;
				}
			}

			if (!GameConfige._isPVP && GameConfige.stageID == 104) {
				coe = 1f + (GameManager.Instance.Turns / 2 + 1 - 3) * 0.25f;
			}
		}

		return coe;
	}

	/// <summary>
	/// A flat GameDefines.AddDamageCOE once Turns reaches AddDamageTurns, and 1 before that.
	/// </summary>
	float GetTurnsCOE() {
		float coe = 1f;

		if (GameManager.Instance.Turns >= GameDefines.AddDamageTurns) {
			return GameDefines.AddDamageCOE;
		}

		return coe;
	}

	/// <summary>
	/// Reads _attacker, so it needs that field set. The first 山羊之力 entry names a posID. The animal
	/// with that posID on the shooter's side (the last match in the list) sets factor = 1 + level ×
	/// 0.01 + 0.09, with level raised by 3 when its real id is above _infiniteID. Level 5 gives
	/// 1.14.
	/// </summary>
	float GetShanYangCOE() {
		AnimalATKAndDamage aAD = _attacker.GetComponent<AnimalATKAndDamage>()	;
		int shanyangCount = aAD.GetAnimalBuffCounts(BuffType.山羊之力);

		int _TFromAniPosID = 0;

		float _buffCoe = 1f;
		if (shanyangCount > 0) {
			foreach (ContinueDamageInfo cdi in aAD._continueDamageList) {
				if (cdi._buffType == (int)BuffType.山羊之力) {
					_TFromAniPosID = cdi._tFromAniPosID;
					break;
				}
			}

			List<GameObject> objList = GameManager.Instance._leftAnimalList;
			if ( !objList.Contains(_attacker.gameObject) ) {
				objList = GameManager.Instance._rightAnimalList;
			}

			GameObject targetObj = null;
			foreach (GameObject go in objList) {
				if (go.GetComponent<ObjIndex>().posID == _TFromAniPosID) {
					targetObj = go;
				}
			}

			ATKAndDamage _atk = targetObj.GetComponent<ATKAndDamage>();
			int level = (int)_atk.Level;
			if (_atk.GetObjRealID() > GameDefines._infiniteID) {
				level += 3;
			}
			_buffCoe = 1 + level * 0.01f + 0.09f;
		}

		return _buffCoe;
	}

	/// <summary>
	/// Returns 1 for every enemy.
	/// </summary>
	float GetSpiritDamageCOE(GameObject enemy) {
		float _coe = 1f;

		return _coe;
	}
	/// <summary>
	/// The first matching component decides which base attack applies, so a target with several of
	/// these components uses the earliest one checked. A target without ATKAndDamage logs an error
	/// and returns 0, which zeroes the whole damage product.
	/// </summary>
	public float GetDamageByType(Transform em) {
		if (!em.GetComponent<ATKAndDamage>()) {
			LogManager.LogError("不被期待的类型");
			return 0;
		}

		float _attackATN = 0;
		if (em.GetComponent<AnimalATKAndDamage>()) {
			_attackATN = _weaponATN.attackAnimalATN;
		}else if (em.GetComponent<BoardATKAndDamage>()) {
			_attackATN = _weaponATN.attackBoardATN;
		}else if (em.GetComponent<knotATKAndDamage>()) {
			_attackATN = _weaponATN.attackKnotATN;
		}else if (em.GetComponent<StringATKAndDamage>()) {
			_attackATN = _weaponATN.attackStringATN;
		}else if (em.GetComponent<BalloonATKAndDamage>()) {
			_attackATN = _weaponATN.attackBalloomATN;
		}else if (em.GetComponent<StageStoneATKAndDamage>()) {
			_attackATN = _weaponATN.attackStoneATN;
		}

		// A 野猪武器 weapon does double damage to a board or knot that is still at full Hp.
		if (_damageType == DamageType.野猪武器) {
			ATKAndDamage _emATKAD = em.GetComponent<ATKAndDamage>();
			if ( _emATKAD._objType == ObjType.Board ||
				_emATKAD._objType == ObjType.Knot) {
				if (_emATKAD.Hp == _emATKAD.InitialHp) {
					_attackATN *= 2f;
				}
			}
		}

		// A 狮子武器 weapon does double damage while the shooter's AttackTimes is exactly 1.
		if (_attacker.GetComponent<AnimalATKAndDamage>().AttackTimes == 1 && _damageType == DamageType.狮子武器) {
			_attackATN *= 2f;
		}

		return _attackATN;
	}

	#endregion
	public virtual void Start() {

	}

	/// <summary>
	/// The preview track grows by addLenth per turn, up to maxTurnsLenth extra. For example, turn 8
	/// adds 4 and turn 20 adds 6. The two lists pool the preview dots between calls.
	/// </summary>
	float maxTurnsLenth = 6;
	float addLenth = 0.5f;
	List<GameObject> trackList = new List<GameObject>();
	List<GameObject> newbeeTrackList = new List<GameObject>();
	/// <summary>
	/// Update first runs the lifetime countdown. It then checks whether the center line lies
	/// between last frame's position and this one, in either direction, and if so schedules the
	/// split after 0.05 s.
	/// </summary>
	public virtual void Update () {
		if (desTimer >= 0) {
			desTimer += Time.deltaTime;
			if (desTimer >= _destoryTime) {
				OnTimerDestroy();
				Destroy(gameObject);
			}
		}

		if (_canFenShen) {
			if (lastPos != Vector3.zero) {
				if ( (GameDefines._centerLineX >= lastPos.x && GameDefines._centerLineX <= transform.position.x)
					||(GameDefines._centerLineX <= lastPos.x && GameDefines._centerLineX >= transform.position.x)) {
					Invoke("OnFenShen", 0.05f);
				}
			}
		}
	}

	/// <summary>
	/// Stored after Update has run, so the next Update compares against the previous frame's
	/// position.
	/// </summary>
	public virtual void LateUpdate() {
		lastPos = transform.position;
	}

	/// <summary>
	/// Adding −2 × gravity × mass × gravityScale on top of normal gravity leaves the weapon with
	/// exactly reversed gravity under 月亮.
	/// </summary>
	void UpdateMoon() {
		if (GameConfige._specialTypeList.Contains(SpecialGameType.月亮)) {
			GameRoot.AddForce(_Rigidbody2D, -2f * Physics2D.gravity * _Rigidbody2D.mass * _Rigidbody2D.gravityScale);
		}
	}

	/// <summary>
	/// Preview dots are separate scene objects, so they are destroyed along with the weapon.
	/// </summary>
	void OnDestroy() {
		if (trackList != null) {
			DestoryTrack();
		}
	}

	public void DestoryTrack() {
		foreach (GameObject point in trackList) {
			Destroy(point);
		}
	
		foreach (GameObject go in newbeeTrackList) {
			Destroy(go);
		}
		trackList.Clear();
		newbeeTrackList.Clear();
	}

	/// <summary>
	/// Spawns count copies and then destroys this weapon. There are 3 copies, or 5 for a 松果 weapon
	/// that took the split prop. A 松果 weapon that ate ice or fire spawns those prefabs instead of
	/// clones. Clones have _canFenShen turned off so they cannot split again.
	/// </summary>
	void OnFenShen() {
		int count = 3;
		if (_damageType == DamageType.松果) {
			SystemBasis<AudioManager>.Instance.play(AudioFile.leg01);
			if (eat_fenshen) {
				count = 5;
			}
		}
		for (int i = 0; i < count; i ++) {
			GameObject go = null;
			if (eat_bingdong) {
				go = SystemBasis<ResourceManager>.Instance.GetResource<GameObject>("Prefabs/Weapons/bingKuai", true, ResPath.NULL);
				go.transform.position = transform.position;
				go.transform.rotation = Quaternion.identity;
				Weapon w = go.GetComponent<Weapon>();
				w.SetVelocityCOE(44.6f);
				w._attacker = _attacker;
				w._animal_reboundFrom = _animal_reboundFrom;

				if (data == null) {
					data = TableWeapons.Instance.GetData(w.WeaponID);
				}

				//检测自己身下是否被添加过力量buff
				int buffCounts = _attacker.GetComponent<AnimalATKAndDamage>().GetAnimalBuffCounts(BuffType.猩猩之力);
				w._weaponATN.attackAnimalATN = data.base_atn_to_animal * (1 + 0.5f * buffCounts) * GetShanYangCOE();
				w._weaponATN.attackBoardATN = data.base_atn_to_board * (1 + 0.5f * buffCounts)* GetShanYangCOE();
				w._weaponATN.attackKnotATN = data.base_atn_to_knot * (1 + 0.5f * buffCounts)* GetShanYangCOE();
				w._weaponATN.attackStringATN = data.base_atn_to_rope * (1 + 0.5f * buffCounts)* GetShanYangCOE();
				w._weaponATN.attackBalloomATN = data.base_atn_to_balloon * (1 + 0.5f * buffCounts)* GetShanYangCOE();
				w._weaponATN.attackStoneATN = data.base_atn_to_stone * (1 + 0.5f * buffCounts)* GetShanYangCOE();

			}else if (eat_huoqiu) {
				go = SystemBasis<ResourceManager>.Instance.GetResource<GameObject>("Prefabs/Weapons/huoQiu", true, ResPath.NULL);
				go.transform.position = transform.position;
				go.transform.rotation = Quaternion.identity;
				go.GetComponent<Weapon>()._attacker = _attacker;
				go.GetComponent<Weapon>()._animal_reboundFrom = _animal_reboundFrom;
				go.GetComponent<Weapon>().SetATNCOE(ATNCOE * 0.7f);
			}else {
				go = Instantiate(gameObject, transform.position, transform.rotation) as GameObject;
				CopyWeapon(this, go.GetComponent<Weapon>(), _animal_reboundFrom);
				go.GetComponent<Weapon>()._canFenShen = false;
				// Cloned outer copies get half the damage and the copy at index 1 keeps full
				// damage. Every 松果 clone gets 0.7.
				float coe = 0.5f;
				if (i == 1) {
					coe = 1f;
				}

				if (_damageType == DamageType.松果) {
					coe = 0.7f;
				}
				go.GetComponent<Weapon>().SetATNCOE(ATNCOE * coe);
				go.GetComponent<Weapon>().OnFlyParticle();
			}

			// Copies are scaled to 0.67 of this weapon, except the copy at index 1 of a non-松果
			// weapon. Mass is scaled by the same factor.
			float scaleCoe = 0.67f;
			if (i == 1 && _damageType != DamageType.松果) {
				scaleCoe = 1f;
			}
			go.transform.localScale = transform.localScale * scaleCoe;

			Vector2 newVelocity = _Rigidbody2D.velocity;
			float offsetY = count == 3 ? 0.2f : 0.1f;
			// Vertical spread = vx × offsetY × (count/2 − i) with integer division. With 3 copies
			// the added vy is +0.2vx, 0 and −0.2vx. With 5 copies it is +0.2vx, +0.1vx, 0, −0.1vx
			// and −0.2vx.
			go.GetComponent<Rigidbody2D>().velocity = newVelocity + new Vector2(0, newVelocity.x * offsetY * (count / 2 - i));
			go.layer = gameObject.layer;
			go.GetComponent<Rigidbody2D>().mass *= scaleCoe;
			if (i == 1) {
				// The copy at index 1 becomes GameManager's current weapon.
				GameManager.Instance.CurrentWeapon = go;
			}else if (GetComponent<ShiZiWeapon>() && GetComponent<ShiZiWeapon>().MoveTarget != null) {
				go.GetComponent<Rigidbody2D>().velocity = newVelocity + new Vector2(0, newVelocity.x * 1.2f * (count / 2 - i));
				go.GetComponent<Rigidbody2D>().velocity = new Vector2(go.GetComponent<Rigidbody2D>().velocity.x * (GetComponent<ShiZiWeapon>().bStart == true ? -1 : 1),go.GetComponent<Rigidbody2D>().velocity.y);
			}
		}

		// 特效
		SystemBasis<ParticleManager>.Instance.CreateParticleEffect(transform.position + (transform.position - lastPos).normalized/2, transform.eulerAngles, 146, false);

		Destroy(gameObject);
	}

	public virtual void OnFirstTakeDamage() {
		GameManager.Instance._isWeaponAttackedSth = true;
	}

	/// <summary>
	/// Drag effect ids are kept in the battle scene's list so that OnFlyParticle can end them at
	/// launch. Effect ids of 0 or less are skipped.
	/// </summary>
	public void OnDrag(int weapon_id) {
		if (data == null) {
			data = TableWeapons.Instance.GetData(weapon_id);
		}

		BattleScene battle_scene = SystemBasis<SceneLoadManager>.Instance.CurrentScene as BattleScene;
		if (battle_scene == null) {
			return;
		}

		int[] draged_effects = data.draged_effects;

		for (int i = 0; i < draged_effects.Length; i ++) {
			if (draged_effects[i] > 0)
				battle_scene.Drag_effects_id.Add(SystemBasis<ParticleManager>.Instance.CreateParticleEffect(transform, draged_effects[i], true, true));
		}
	}

	public virtual void ResetStateWhenRebound() {
	
	}

	/// <summary>
	/// Runs only for animal targets. A target whose real id leaves 25 modulo 10000 (for example
	/// 10025) and can attack zeroes this weapon's damage, makes it attack-once, and moves it and
	/// its children to the _cannotSee layer.
	/// </summary>
	public virtual void OnTakeDamageOver(GameObject enemy) {
		AnimalATKAndDamage animal = enemy.GetComponent<AnimalATKAndDamage>();
		if (!animal) {
			return;
		}

		if (animal.GetObjRealID() % 10000 + 10000 == 10025 && GameManager.Instance.CanAniamlAttack(enemy)) {
			ATNCOE = 0;
			_attackOnce = true;
			foreach (Transform child in gameObject.GetComponentsInChildren<Transform>()) {
				child.gameObject.layer = LayerMask.NameToLayer(Layers._cannotSee);
			}
		}

		// The freeze count comes from the number of living animals on the side opposite the
		// weapon's layer: 4 by default, 3 for two or three alive, 2 for one alive.
		if (animal.Hp > 0 && GameConfige._specialTypeList.Contains(SpecialGameType.冰块) && !isAddBingKuai) {
			isAddBingKuai = true;
			int frozenCounts = 4;
			int aliveCount = GameManager.Instance.RightAliveAnimalCount;
			if (gameObject.layer == LayerMask.NameToLayer(Layers._rightStone)) {
				aliveCount = GameManager.Instance.LeftAliveAnimalCount;
			}

			if (aliveCount == 3 || aliveCount == 2) {
				frozenCounts = 3;
			}
			if (aliveCount == 1) {
				frozenCounts = 2;
			}

			animal.AddContinueDamage(new ContinueDamageInfo() { _buffType = (int)BuffType.冰块, _damageCounts = frozenCounts, _damage = 0 }, false);
			if (animal._face != null) {
				animal._face.SetFrozen(true);
			}
		}
	}

	/// <summary>
	/// Spawns hit effects and, if data.stop_trail_when_hit is set, removes the flight trails.
	/// </summary>
	public virtual void OnHit() {
		// A weapon without a shooter gets its data row from TableWeapons ids 6 or 7, chosen by
		// damage type.
		if (_attacker == null) {
			if (_damageType == DamageType.流星火雨 || _damageType == DamageType.火球) {
				data = TableWeapons.Instance.GetData(6);
			}else if (_damageType == DamageType.冰块) {
				data = TableWeapons.Instance.GetData(7);
			}
		}

		// Hits less than 0.1 s apart in real time produce effects only once.
		if (Time.realtimeSinceStartup - last_hit_time < 0.1f) {
			return;
		}
		last_hit_time = Time.realtimeSinceStartup;

		if (data == null && _attacker != null) {
			data = TableWeapons.Instance.GetData(_attacker.GetComponent<AnimalATKAndDamage>().WeaponID);
		}

		if (data == null) {
			return;
		}

		if (data.stop_trail_when_hit) {
			BattleScene battle_scene = SystemBasis<SceneLoadManager>.Instance.CurrentScene as BattleScene;
			if (battle_scene == null) {
				return;
			}

			for (int i = 0; i < battle_scene.Fly_effects_id.Count; i++) {
				SystemBasis<ParticleManager>.Instance.UnSyncAndDeleteParticle(battle_scene.Fly_effects_id[i]);
			}
		}

		int[] hit_effects = data.hit_effects;
		for (int i = 0; i < hit_effects.Length; i ++) {
			if (hit_effects[i] > 0)
				SystemBasis<ParticleManager>.Instance.CreateParticleEffect(transform.position, Vector3.zero, hit_effects[i], false);
		}
	}

	public virtual void OnTimerDestroy() {

	}

	[HideInInspector]
	public bool _getSmallBuff;
	/// <summary>
	/// Applies a prop picked up in flight. Each case chooses a language string id and icon for the
	/// battle announcement sent at the end. Props whose case destroys this weapon still finish the
	/// rest of the method in the same call.
	/// </summary>
	public void OnGetProp(PropType type) {
		if (type == PropType.无) {
			return;
		}

		SystemBasis<AudioManager>.Instance.play(AudioFile.Carnival_Ing);

		GameManager.Instance._forceInsProp = false;

		List<GameObject> _checkList = GameManager.Instance._leftList;
		int id = 647;
		string iconName = string.Empty;
		switch (type) {
		case PropType.冰冻: {
                // A 松果 weapon only records the prop for OnFenShen. Any other weapon is replaced by
                // the bingKuai prefab, which takes over the velocity, layer, shooter and the
                // current-weapon slot.
                if (_damageType == DamageType.松果)
                {
                    eat_bingdong = true;
                }
                else
                {
                    GameObject go = SystemBasis<ResourceManager>.Instance.GetResource<GameObject>("Prefabs/Weapons/bingKuai", true, ResPath.NULL);
                    go.GetComponentInChildren<TrailRenderer>().Clear();
                    go.transform.position = transform.position;
                    go.transform.rotation = Quaternion.identity;
                    GameManager.Instance.CurrentWeapon = go;
                    go.GetComponent<Rigidbody2D>().velocity = GetComponent<Rigidbody2D>().velocity;
                    go.gameObject.layer = gameObject.layer;

                    Weapon w = go.GetComponent<Weapon>();
                    // 44.6 sets only the speed used for rebounds and the preview. The actual
                    // flight speed is the velocity copied above.
                    w.SetVelocityCOE(44.6f);
                    w._attacker = _attacker;
                    w._animal_reboundFrom = _animal_reboundFrom;

                    // Attack values are built from this weapon's data row. The ice block's row is
                    // loaded into it only if that row is still null.
                    if (data == null)
                    {
                        data = TableWeapons.Instance.GetData(w.WeaponID);
                    }

                    //检测自己身下是否被添加过力量buff
                    int buffCounts = _attacker.GetComponent<AnimalATKAndDamage>().GetAnimalBuffCounts(BuffType.猩猩之力);
                    w._weaponATN.attackAnimalATN = data.base_atn_to_animal * (1 + 0.5f * buffCounts) * GetShanYangCOE();
                    w._weaponATN.attackBoardATN = data.base_atn_to_board * (1 + 0.5f * buffCounts) * GetShanYangCOE();
                    w._weaponATN.attackKnotATN = data.base_atn_to_knot * (1 + 0.5f * buffCounts) * GetShanYangCOE();
                    w._weaponATN.attackStringATN = data.base_atn_to_rope * (1 + 0.5f * buffCounts) * GetShanYangCOE();
                    w._weaponATN.attackBalloomATN = data.base_atn_to_balloon * (1 + 0.5f * buffCounts) * GetShanYangCOE();
                    w._weaponATN.attackStoneATN = data.base_atn_to_stone * (1 + 0.5f * buffCounts) * GetShanYangCOE();

                    Destroy(gameObject);
                }
                id = 647;
			iconName = "冰冻";
			break;
		}

		case PropType.分身: {
                if (_damageType == DamageType.松果)
                {
                    eat_fenshen = true;
                }
                else
                {
                    // Splitting happens right away for non-松果 weapons, even if _canFenShen is
                    // false.
                    OnFenShen();
                }
			id = 631;
			iconName = "分散";
			break;
		}

		case PropType.火球: {
                if (_damageType == DamageType.松果)
                {
                    eat_huoqiu = true;
                }
                else
                {
                    // The fire-ball replacement keeps the full ATNCOE and copies velocity, layer
                    // and shooter the same way the ice case does.
                    GameObject go = SystemBasis<ResourceManager>.Instance.GetResource<GameObject>("Prefabs/Weapons/huoQiu", true, ResPath.NULL);
                    go.transform.position = transform.position;
                    go.transform.rotation = Quaternion.identity;
                    GameManager.Instance.CurrentWeapon = go;
                    go.GetComponent<Rigidbody2D>().velocity = GetComponent<Rigidbody2D>().velocity;
                    go.GetComponent<Weapon>().SetATNCOE(ATNCOE);
                    go.GetComponent<Weapon>().SetVelocityCOE(44.6f);
                    go.GetComponent<Weapon>()._attacker = _attacker;
                    go.GetComponent<Weapon>()._animal_reboundFrom = _animal_reboundFrom;
                    go.gameObject.layer = gameObject.layer;

                    Destroy(gameObject);
                }
			id = 633;
			iconName = "火球";
			SystemBasis<AudioManager>.Instance.play(AudioFile.Ternip_Hit);
			break;
		}

		case PropType.流星火雨: {
			// Even turns pick the right-side object and odd turns the left. It is fired with the
			// current ATNCOE and this weapon is removed.
			string liuXingHuoYuName = GameManager.Instance.Turns % 2 == 0 ? "LiuXingHuoYu_R" : "LiuXingHuoYu_L";
			GameObject.Find(liuXingHuoYuName).GetComponent<LiuXingHuoYuParent>().OnShot(ATNCOE,_attacker);
			Destroy(gameObject);
			GameManager.Instance._getFireRainThisRound = true;
			id = 637;
			iconName = "流星";

			// 播落石声
			SystemBasis<TimeEventManager>.Instance.InitTimeEvent(TimeEventType.Self_Increase, 1, delegate(TimedEvent param) {
				SystemBasis<AudioManager>.Instance.play(AudioFile.Ternip_Attack);
			},null).Start();
			SystemBasis<AudioManager>.Instance.play(AudioFile.Chilli_BeAttacked);
			break;
		}

		case PropType.缩小: {
			// Read by CheckBuff on every later hit.
			_getSmallBuff = true;
			id = 643;
			iconName = "缩小";
			SystemBasis<AudioManager>.Instance.play(AudioFile.Ternip_Cry);
			break;
		}

		case PropType.隐身: {
			GameManager.Instance._getInvisibleThisRound = true;
			GameManager.Instance.CanAnimalsLaugh = false;
			id = 645;
			iconName = "隐身";
			break;
		}

		case PropType.治疗: {
			GameManager.Instance._getRecoverHpPropThisRound = true;
			GameManager.Instance.CanAnimalsLaugh = false;
			id = 639;
			iconName = "恢复";
			break;
		}

		case PropType.多打一次: {
			GameManager.Instance._getOneMoreTurnThisRound = true;
			GameManager.Instance._forceNotInsProp = 2;
			GameManager.Instance.CanAnimalsLaugh = false;
			GameManager.Instance._getOneMoreTurnAIFlag = true;
			id = 649;
			iconName = "连击";
			break;
		}

		case PropType.狙击: {
			if (GameManager.Instance.Turns % 2 == 0) {
				// Sets the current side's jump count to 2. SetVelocityCOE, InitWeaponData and
				// DrawTrack all read this count.
				GameManager.Instance._leftJuJiTimes = 2;
			}else {
				GameManager.Instance._rightJuJiTimes = 2;
			}
			id = 635;
			iconName = "瞄准";
			break;
		}

		case PropType.反弹: {
			GameManager.Instance._getReboundThisRound = true;
			id = 641;
			iconName = "反弹";
			break;
		}

		case PropType.炸弹: {
			Destroy(gameObject);
			id = 641;
			iconName = "炸弹";
			break;
		}

		}

		// Counts the prop only for specific side and mode pairings. Without an AI: a client weapon
		// on _leftStone, or a non-client weapon on _rightStone. With an AI: the stone layer on the
		// side _isPlayWithAIAtLeft names.
		if (!GameConfige._isPlayWithAI &&
			((GameConfige._isClient && gameObject.layer == LayerMask.NameToLayer(Layers._leftStone)) ||
				(!GameConfige._isClient && gameObject.layer == LayerMask.NameToLayer(Layers._rightStone))) ||
				GameConfige._isPlayWithAI &&
			((GameConfige._isPlayWithAIAtLeft && gameObject.layer == LayerMask.NameToLayer(Layers._leftStone)) ||
				(!GameConfige._isPlayWithAIAtLeft && gameObject.layer == LayerMask.NameToLayer(Layers._rightStone)))) {
			GameManager.Instance.GetPropCounts ++;
		}

		SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_PlayBattleEvent, new EventPlayBattleEvent() { content = Util.GetLanguageStr(id), iconName = iconName});
	}

	AnimationCurve _weaponTrackCurve;
	/// <summary>
	/// Loaded lazily from the CurveDefines component on GameRoot.Root and cached.
	/// </summary>
	public AnimationCurve WeaponTrackCurve {
		get {
			if (_weaponTrackCurve == null) {
				_weaponTrackCurve = GameRoot.Root.GetComponent<CurveDefines>().WeaponTrackCurve;
			}
			return _weaponTrackCurve;
		}
	}

	/// <summary>
	/// Draws the preview arc. Pull strength becomes coe = magnitude / (1.5 × MaxMagnitude), clamped
	/// to [0, 1], so a pull equal to MaxMagnitude gives 0.667 before the curve reshapes it. A pull
	/// pointing the wrong way for the current turn clears the track instead.
	/// </summary>
	public void DrawTrack(Vector3 dir, Transform attacker, float magnitude) {
		float coe = magnitude / (AttackManage.Instance.MaxMagnitude * 1.5f);
		coe = Mathf.Max(coe,0);
		coe = Mathf.Min(coe,1);
		if ((dir.x > 0 && GameManager.Instance.Turns % 2 == 0) || (dir.x < 0 && GameManager.Instance.Turns % 2 != 0)) {
			DestoryTrack();
			return;
		}

		int juji_times = 0;
		if (GameManager.Instance.Turns % 2 == 0 && GameConfige._isClient) {
			juji_times = GameManager.Instance._leftJuJiTimes;
		}else if (GameManager.Instance.Turns % 2 != 0 && !GameConfige._isClient){
			juji_times = GameManager.Instance._rightJuJiTimes;
		}

		int index = int.MaxValue;
		dir.x = Mathf.Abs(dir.x);
		dir.y = -dir.y;
		// Base length comes from TableExp for the player's level, plus the per-turn growth.
		// Non-PVP stages 101 to 104 use a fixed length of 12 instead.
		float lenth = TableExp.Instance.GetData(PlayerData.Instance.Level).line_len;

		// 轨迹线随回合增加
		float turnsLenth = Mathf.Min(addLenth * GameManager.Instance.Turns,maxTurnsLenth);
		lenth += turnsLenth;

		if (!GameConfige._isPVP) {
			if (GameConfige.stageID == 101 ||
				GameConfige.stageID == 102 ||
				GameConfige.stageID == 103 ||
				GameConfige.stageID == 104) {
				lenth = 12f;
			}
		}

		Vector3 curPos = attacker.position;
		float curLenth = 0f;
		coe = WeaponTrackCurve.Evaluate(coe);
		if (lenth > 0) {
			// Places pooled dots at time steps of 0.05 × coe: horizontal offset = velX × t,
			// mirrored for non-clients, and vertical offset = velY × t + ½ g t². It stops once the
			// summed path reaches coe × lenth. With coe 0 the first dot sits on the shooter and
			// the loop ends after it.
			for (int i = 0; i < int.MaxValue; i ++) {
				GameObject go;
				if (trackList.Count <= i) {
					go = Instantiate(Resources.Load("Prefabs/Weapons/point")) as GameObject;
					trackList.Add(go);
				}else {
					go = trackList[i];
				}

				// A positive jump count shows each dot's arrow child instead of its point child.
				if (juji_times > 0) {
					go.transform.Find("arrow").gameObject.SetActive(true);
					go.transform.Find("point").gameObject.SetActive(false);
				}else {
					go.transform.Find("point").gameObject.SetActive(true);
					go.transform.Find("arrow").gameObject.SetActive(false);
				}

				Vector3 velocity = dir * velocityCOE;
				float angle = Vector3.Angle(dir, Vector3.right);
				// Vector3.Angle only returns 0 to 180 degrees, so the sign of the vertical speed
				// is restored from dir.y on the next line.
				float velX = velocity.magnitude * Mathf.Cos(angle * Mathf.PI / 180.0f);
				float velY = velocity.magnitude * Mathf.Sin(angle * Mathf.PI / 180.0f);
				if (dir.y < 0)
					velY = -velY;
				var t = (float)(i * 0.05f) * coe;
				float dy = velX * t;
				float dx = velY * t + 0.5f * gravityWeapon * t * t;
		
				if (!GameConfige._isClient) {
					dy = -dy;
				}
				go.transform.position = new Vector3(attacker.position.x + dy, attacker.position.y + dx);
				go.transform.right = go.transform.position - curPos;

				curLenth += Vector3.Distance(go.transform.position, curPos);
				curPos = go.transform.position;
				go.gameObject.SetActive(true);
				if (curLenth >= coe * lenth) {
					index = i + 1;
					break;
				}
			}
		}else {
			index = 0;
		}

		// Dots left over from a longer earlier preview are hidden, not destroyed.
		for (int i = index; i < trackList.Count; i ++) {
			trackList[i].gameObject.SetActive(false);
		}

		NewbeeDrawTrack(attacker, magnitude, dir);
	}

	/// <summary>
	/// Adds a guide arc only in non-PVP stages that have a TableStageNewbee row for this turn. It
	/// draws only while the body being dragged belongs to the left animal at attackerPosID. It aims
	/// at the right-side object with targetAtkID, using the same length rules as DrawTrack.
	/// </summary>
	void NewbeeDrawTrack(Transform attackerBody, float magnitude, Vector3 playerDir) {
		Transform askAnimalTransform = null;
		DataStageNewbee dsn = TableStageNewbee.Instance.GetStageNewbeeData(GameConfige.stageID, GameManager.Instance.Turns);
		if (!GameConfige._isPVP  && dsn != null) {
			foreach (GameObject go in GameManager.Instance._leftAnimalList) {
				if (go.GetComponent<ObjIndex>().posID == dsn.attackerPosID) {
					askAnimalTransform = go.GetComponent<ATKAndDamage>().GetBodyTrans();
					break;
				}
			}

		}
			
		if (askAnimalTransform == null || askAnimalTransform != attackerBody) {
			return;
		}

		// The shooter is the body's parent. This local hides the field of the same name.
		Transform _attacker = attackerBody.parent;
		Transform targetATKAD = null;
		foreach (GameObject go in GameManager.Instance._rightList) {
			foreach (ATKAndDamage atk in go.GetComponentsInChildren<ATKAndDamage>()) {
				if (atk.ATKID == dsn.targetAtkID) {
					targetATKAD = atk.transform;
					break;
				}
			}
		}

		Vector3 dir = Util.GetAttackDir(this, _attacker, targetATKAD.GetComponent<ATKAndDamage>().GetBodyTrans(),dsn.needHighattack > 0);

		float coe = magnitude / (AttackManage.Instance.MaxMagnitude * 1.5f);
		coe = Mathf.Max(coe,0);
		coe = Mathf.Min(coe,1);
		int juji_times = 0;
		if (GameManager.Instance.Turns % 2 == 0 && GameConfige._isClient) {
			juji_times = GameManager.Instance._leftJuJiTimes;
		}else if (GameManager.Instance.Turns % 2 != 0 && !GameConfige._isClient){
			juji_times = GameManager.Instance._rightJuJiTimes;
		}

		int index = int.MaxValue;
		dir.x = Mathf.Abs(dir.x);
		float lenth = TableExp.Instance.GetData(PlayerData.Instance.Level).line_len;

		// 轨迹线随回合增加
		float turnsLenth = Mathf.Min(addLenth * GameManager.Instance.Turns,maxTurnsLenth);
		lenth += turnsLenth;

		if (!GameConfige._isPVP) {
			if (GameConfige.stageID == 101 ||
				GameConfige.stageID == 102  ||
				GameConfige.stageID == 103 ||
				GameConfige.stageID == 104) {
				lenth = 12f;
			}
		}

		Vector3 curPos = attackerBody.position;
		float curLenth = 0f;
		coe = WeaponTrackCurve.Evaluate(coe);
		if (lenth > 0) {
			for (int i = 0; i < int.MaxValue; i ++) {
				GameObject go;
				if (newbeeTrackList.Count <= i) {
					go = Instantiate(Resources.Load("Prefabs/Weapons/UnitPoint")) as GameObject;
					newbeeTrackList.Add(go);
				}else {
					go = newbeeTrackList[i];
				}

				Vector3 velocity = dir * velocityCOE;
				float angle = Vector3.Angle(dir, Vector3.right);
				float velX = velocity.magnitude * Mathf.Cos(angle * Mathf.PI / 180.0f);
				float velY = velocity.magnitude * Mathf.Sin(angle * Mathf.PI / 180.0f);
				if (dir.y < 0)
					velY = -velY;
				var t = (float)(i * 0.05f) * coe;
				float dy = velX * t;
				float dx = velY * t + 0.5f * gravityWeapon * t * t;

				if (!GameConfige._isClient) {
					dy = -dy;
				}
				go.transform.position = new Vector3(attackerBody.position.x + dy, attackerBody.position.y + dx);
				go.transform.right = go.transform.position - curPos;

				// Each guide dot is white when the player's direction is more than 10° from the
				// ideal one, yellow between 5° and 10°, and green within 5°.
				go.GetComponent<SpriteRenderer>().color = Vector3.Angle(playerDir, dir) > 10 ? new Color32(255, 255, 255, 255) : 
					(Vector3.Angle(playerDir, dir) > 5 ? new Color32(255, 255, 0, 255) : new Color32(0, 255, 0, 255));

				curLenth += Vector3.Distance(go.transform.position, curPos);
				curPos = go.transform.position;
				go.gameObject.SetActive(true);
				if (curLenth >= coe * lenth) {
					index = i + 1;
					break;
				}
			}

		}else {
			index = 0;
		}

		for (int i = index; i < newbeeTrackList.Count; i ++) {
			newbeeTrackList[i].gameObject.SetActive(false);
		}
	}
}
