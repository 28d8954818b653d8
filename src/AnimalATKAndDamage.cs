using System;
using System.Collections.Generic;
using UnityEngine;

public class AnimalATKAndDamage : ATKAndDamage
{
	private Transform monkeyBody;
	private Transform monkeyArm;
	private Transform monkeyHangArm;
	[HideInInspector]
	public int ShanYangParticleID;
	[HideInInspector]
	public GameObject WeaponTarget;
	[HideInInspector]
	public int SleepParticleID;
    [HideInInspector]
    public bool Canlaugh = true;
    private int _weaponID = -1;
	public GameObject _weapon;
	[HideInInspector]
	public int AttackTimes;
	private ObjIndex _objIndex;
	public int BeAttackAudioID;
	public int LaughAudioID;
	public int DeathAudioID;
	[HideInInspector]
	public bool hasSetLook;
	private float scareTimer;
	[HideInInspector]
	public Vector2 _speed_dir;
	private Vector3 _lastPos;
	[HideInInspector]
	public AnimalFaces _face;
	public List<BuffType> animalInitBuffList = new List<BuffType>();

	private ObjIndex ObjIndex
	{
		get
		{
			bool flag = this._objIndex == null;
			if (flag)
			{
				this._objIndex = base.GetComponent<ObjIndex>();
			}
			return this._objIndex;
		}
		set
		{
			this._objIndex = value;
		}
	}

	public int WeaponID
	{
		get
		{
			bool flag = this._weaponID < 0;
			if (flag)
			{
				DataAnimals data = TableAnimals.Instance.GetData(this.ObjIndex.typeID);
				this._weaponID = data.weapon_id;
			}
			return this._weaponID;
		}
		set
		{
			this._weaponID = value;
		}
	}

	public Transform MonkeyHangArm
	{
		get
		{
			return this.monkeyHangArm;
		}
		set
		{
			this.monkeyHangArm = value;
		}
	}

	public void Awake()
	{
		this.monkeyBody = base.transform.Find("monkeyBody");
		this.monkeyArm = base.transform.Find("arm_shot");
		this.MonkeyHangArm = base.transform.Find("arm_hang");
	}

	public override void Start()
	{
		base.Start();
		int objTypeID = this.GetObjTypeID(false);
		RYStringJoint2D rYStringJoint2D = this.monkeyArm.gameObject.AddComponent<RYStringJoint2D>();
		bool flag = GameManager.Instance._leftAnimalList.Contains(base.gameObject);
		if (flag)
		{
			rYStringJoint2D.dir = RYStringJoint2D.Dir.left;
		}
		else
		{
			rYStringJoint2D.dir = RYStringJoint2D.Dir.right;
		}
		rYStringJoint2D.angle = GameDefines.AnimalArmAngleDic[objTypeID];
		Transform transform = base.transform.Find("arm_shot2");
		bool flag2 = transform != null;
		if (flag2)
		{
			RYStringJoint2D rYStringJoint2D2 = transform.gameObject.AddComponent<RYStringJoint2D>();
			bool flag3 = GameManager.Instance._leftAnimalList.Contains(base.gameObject);
			if (flag3)
			{
				rYStringJoint2D2.dir = RYStringJoint2D.Dir.left;
			}
			else
			{
				rYStringJoint2D2.dir = RYStringJoint2D.Dir.right;
			}
			rYStringJoint2D2.angle = -GameDefines.AnimalArmAngleDic[objTypeID];
		}
		base.Invoke("CheckBella", 0.1f);
	}

	private bool IsBella
	{
		get
		{
			return SystemBasis<SceneLoadManager>.Instance.CurrentScene is BattleScene && !GameConfige._isPVP && GameConfige.stageID >= 501 && GameConfige.stageID <= 505 && GameManager.Instance._rightAnimalList.Contains(base.gameObject) && this.GetObjRealID() != 10001;
		}
	}

	private void CheckBella()
	{
		bool isBella = this.IsBella;
		if (isBella)
		{
			this.BeAttackAudioID = 0;
			this.DeathAudioID = 0;
			this.LaughAudioID = 0;
		}
	}

	/// <summary>
	/// Picks a bounce count: below 0.5 gives 2; otherwise band i (from 2 to 8) has width 0.5^i
	/// starting at 0.5, so 0.5..0.75 gives 3, 0.75..0.875 gives 4, and so on up to 9. A roll past
	/// every band, or one landing exactly on a band edge, leaves result at 2 and is turned into 10.
	/// </summary>
	public int GetWuGuiReboundCounts()
	{
		int result = 2;
		float num = UnityEngine.Random.Range(0f, 1f);
		float num2 = 0.5f;
		bool flag = (double)num < 0.5;
		if (flag)
		{
			result = 2;
		}
		else
		{
			for (int i = 2; i < 9; i++)
			{
				bool flag2 = (double)num > (double)num2 && (double)num < (double)num2 + (double)Mathf.Pow(0.5f, (float)i);
				if (flag2)
				{
					result = i + 1;
					break;
				}
				num2 += Mathf.Pow(0.5f, (float)i);
			}
			// result is still 2 only when no band matched, because the loop sets at least 3 on any
			// match.
			bool flag3 = result == 2;
			if (flag3)
			{
				result = 10;
			}
		}
		return result;
	}

	public override void Update()
	{
		base.Update();
		// Fires once on the frame Hp first drops to zero or below; hasSetLook keeps the camera and
		// kill bookkeeping from repeating.
		bool flag = this.Hp <= 0f && this._lastHp > 0f && !this.hasSetLook;
		if (flag)
		{
			CameraManager.Instance.GoToBulletTime();
			CameraManager.Instance.SetLookAtPos(base.transform.Find("monkeyBody"), null, true);
			GameManager.Instance.AddCurrentTurnKill(this);
			// Only type 10017 changes the rabbit death state: 1 when it is not on the left list,
			// -1 when it is; any other type leaves the value as it was.
			GameManager.Instance._ThisTurnTuZiDeathState = ((this.GetObjTypeID(false) == 10017) ? ((!GameManager.Instance._leftList.Contains(base.gameObject)) ? 1 : -1) : GameManager.Instance._ThisTurnTuZiDeathState);
			bool flag2 = this.DeathAudioID != 0;
			if (flag2)
			{
				SystemBasis<AudioManager>.Instance.play((AudioFile)this.DeathAudioID, Vector3.zero, 1f, false);
			}
		}
		// A _lastHp of exactly zero with a nonzero Hp is treated as not yet initialised, so the
		// first real Hp is copied in without counting as a change.
		bool flag3 = this._lastHp == 0f && this.Hp != 0f;
		if (flag3)
		{
			this._lastHp = this.Hp;
		}
		bool flag4 = this._lastHp != this.Hp;
		if (flag4)
		{
			// The hit sound plays only on a drop that still leaves the animal alive; the killing
			// blow relies on the death sound played above.
			bool flag5 = this._lastHp > this.Hp && this.BeAttackAudioID != 0 && this.Hp > 0f;
			if (flag5)
			{
				SystemBasis<AudioManager>.Instance.play((AudioFile)this.BeAttackAudioID, Vector3.zero, 1f, false);
			}
			this._lastHp = this.Hp;
			GameManager.Instance.SetCheckMass(0.3f);
			this.CheckDisPlayHurts();
			// On a direct death, the hang joints attached to arm_hang are disabled so the body
			// drops free.
			bool flag6 = this.Hp <= 0f && this._directDeath;
			if (flag6)
			{
				Joint2D[] components = this._hangTrans.GetComponents<Joint2D>();
				foreach (Joint2D joint2D in components)
				{
					bool flag7 = joint2D.connectedBody.transform == base.transform.Find("arm_hang");
					if (flag7)
					{
						joint2D.enabled = false;
					}
				}
			}
		}
		// Per-frame displacement of the body rather than a true velocity, so it scales with frame
		// time.
		this._speed_dir = (Vector2)(this.GetBodyTrans().position - this._lastPos);
		this._lastPos = this.GetBodyTrans().position;
		bool flag8 = this.scareTimer > 0f;
		if (flag8)
		{
			this.scareTimer -= Time.deltaTime;
		}
		bool flag9 = this._face == null && !GameManager.Instance.bInitAnimalFace;
		if (flag9)
		{
			GameManager.Instance.bInitAnimalFace = true;
		}
	}

	private void CheckDisPlayHurts()
	{
		bool flag = this._face != null;
		if (flag)
		{
			bool directDeath = this._directDeath;
			if (directDeath)
			{
				// Hp is divided by InitialHp with no guard, so a zero InitialHp would yield
				// infinity or NaN.
				float percent = this.Hp / this.InitialHp;
				this._face.RefreshState(percent);
			}
		}
	}

	public override void OnDeath(DamageType damageType)
	{
		base.OnDeath(damageType);
		bool flag = this._face != null;
		if (flag)
		{
			float num = this.Hp / this.InitialHp;
			// Expression 5 is used once Hp has gone below zero, expression 1 otherwise.
			this._face.Hurt(num, (num < 0f) ? 5 : 1);
			bool flag2 = GameManager.Instance.IsObjGetBuff(base.gameObject, BuffType.冰块);
			if (flag2)
			{
				bool flag3 = base.GetComponent<AnimalATKAndDamage>()._face != null;
				if (flag3)
				{
					base.GetComponent<AnimalATKAndDamage>()._face.SetFrozen(false);
				}
				SystemBasis<AudioManager>.Instance.play(AudioFile.Potato_Cry_Pi, Vector3.zero, 1f, false);
				SystemBasis<ParticleManager>.Instance.CreateParticleEffect(this.GetBodyTrans(), 133, false, false, true);
			}
		}
		bool flag4 = this.SleepParticleID != 0;
		if (flag4)
		{
			SystemBasis<ParticleManager>.Instance.EndParticleEffect(this.SleepParticleID);
		}
		this.SleepParticleID = 0;
	}

	public override void OnDamage(float damage, DamageType damageType)
	{
		base.OnDamage(damage, damageType);
		// Damage from the piggy weapon makes the next AnimalLaugh call scare instead of laugh;
		// AnimalLaugh then resets the flag to true.
		this.Canlaugh = (damageType != DamageType.小猪武器);
		bool flag = this._face != null;
		if (flag)
		{
			float num = this.Hp / this.InitialHp;
			// Collapses the ID to its base type by taking the last four digits plus 10000, so type
			// 10025 in any range takes the pig branch.
			bool flag2 = this.GetObjRealID() % 10000 + 10000 != 10025;
			if (flag2)
			{
				this._face.Hurt(num, (num < 0f) ? 5 : 1);
			}
			else
			{
				bool flag3 = GameManager.Instance.CanAniamlAttack(base.gameObject);
				if (flag3)
				{
					// Heal amount is XiaoZhuArr[0] + XiaoZhuArr[1] * level, with three extra
					// levels for IDs above _infiniteID.
					int num2 = (int)this.Level;
					bool flag4 = this.GetObjRealID() > GameDefines._infiniteID;
					if (flag4)
					{
						num2 += 3;
					}
					this.RecoverHp((float)(GameDefines.XiaoZhuArr[0] + GameDefines.XiaoZhuArr[1] * num2));
					this._face.PigEat(this.GetObjRealID() > GameDefines._infiniteID, GameManager.Instance._leftAnimalList.Contains(base.gameObject));
				}
				else
				{
					this._face.Hurt(this.Hp / this.InitialHp, 1f);
				}
			}
			// Blocks OnScare for one second after any hit so the scare face does not override the
			// hurt face.
			this.scareTimer = 1f;
		}
		// Only nonzero damage breaks the ice buff; a zero-damage hit keeps the animal frozen.
		bool flag5 = GameManager.Instance.IsObjGetBuff(base.gameObject, BuffType.冰块) && damage != 0f;
		if (flag5)
		{
			bool flag6 = base.GetComponent<AnimalATKAndDamage>()._face != null;
			if (flag6)
			{
				base.GetComponent<AnimalATKAndDamage>()._face.SetFrozen(false);
			}
			SystemBasis<AudioManager>.Instance.play(AudioFile.Potato_Cry_Pi, Vector3.zero, 1f, false);
			SystemBasis<ParticleManager>.Instance.CreateParticleEffect(this.GetBodyTrans(), 133, false, false, true);
			this.CancelAnimalBuff(BuffType.冰块);
		}
	}

	public void AnimalLaugh()
	{
		bool flag = this._face != null && this.Hp > 0f;
		if (flag)
		{
			bool canlaugh = this.Canlaugh;
			if (canlaugh)
			{
				this._face.Laugh(this.LaughAudioID);
			}
			else
			{
				this._face.Scare();
			}
		}
		// Reset after every call so the scare reaction is used for one laugh at most.
		this.Canlaugh = true;
	}

	public void AnimalLookAt(Transform target)
	{
		bool flag = this._face != null;
		if (flag)
		{
			this._face.LookAt(target);
		}
	}

	public void OnScare()
	{
		bool flag = this._face != null && this.scareTimer <= 0f;
		if (flag)
		{
			this._face.Scare();
		}
	}

	/// <summary>
	/// In balloon stages, right-layer animals keep their raw Hp. Everything else is scaled by a
	/// coefficient picked by tree ID and _layer; a combination not listed logs an error and returns
	/// 0.
	/// </summary>
	public override float CheckHp()
	{
		bool flag = GameConfige._gameType == GameType.Stage_balloon || GameConfige._gameType == GameType.Stage_New_Balloon;
		if (flag)
		{
			bool flag2 = base.gameObject.layer == LayerMask.NameToLayer(Layers._right);
			if (flag2)
			{
				return (float)this.Hp;
			}
		}
		int num = 0;
		bool flag3 = base.gameObject.layer == LayerMask.NameToLayer(Layers._left);
		if (flag3)
		{
			num = PlayerData.Instance.GetLeftTreeID();
		}
		else
		{
			num = PlayerData.Instance.GetRightTreeID();
		}
		bool flag4 = num == 1;
		float result;
		if (flag4)
		{
			bool flag5 = (int)this._layer == 2;
			if (flag5)
			{
				result = base.CheckHp() * GameDefines._animalHPCOE_2;
			}
			else
			{
				bool flag6 = (int)this._layer == 3;
				if (flag6)
				{
					result = base.CheckHp() * GameDefines._animalHPCOE_3;
				}
				else
				{
					LogManager.LogError("!");
					result = 0f;
				}
			}
		}
		else
		{
			bool flag7 = num == 2;
			if (flag7)
			{
				bool flag8 = (int)this._layer == 2;
				if (flag8)
				{
					result = base.CheckHp() * GameDefines._animalHPCOE_2;
				}
				else
				{
					bool flag9 = (int)this._layer == 3;
					if (flag9)
					{
						result = base.CheckHp() * GameDefines._animalHPCOE_3;
					}
					else
					{
						bool flag10 = (int)this._layer == 4;
						if (flag10)
						{
							result = base.CheckHp() * GameDefines._animalHPCOE_4;
						}
						else
						{
							LogManager.LogError("!");
							result = 0f;
						}
					}
				}
			}
			else
			{
				bool flag11 = num == 3;
				if (flag11)
				{
					bool flag12 = (int)this._layer == 1;
					if (flag12)
					{
						result = base.CheckHp() * GameDefines._animalHPCOE_1;
					}
					else
					{
						bool flag13 = (int)this._layer == 2;
						if (flag13)
						{
							result = base.CheckHp() * GameDefines._animalHPCOE_2;
						}
						else
						{
							bool flag14 = (int)this._layer == 4;
							if (flag14)
							{
								result = base.CheckHp() * GameDefines._animalHPCOE_4;
							}
							else
							{
								LogManager.LogError("!");
								result = 0f;
							}
						}
					}
				}
				else
				{
					LogManager.LogError("!");
					result = 0f;
				}
			}
		}
		return result;
	}

	public override void PlayDamageAudio(DamageType type)
	{
		base.PlayDamageAudio(type);
		int num = -1;
		// The DamageType value is used directly as a weapon table key, so every damage type needs
		// a matching row.
		DataWeapons data = TableWeapons.Instance.GetData((int)type);
		num = data.hit_animal_audio_id;
		SystemBasis<AudioManager>.Instance.play((AudioFile)num, Vector3.zero, 1f, false);
	}

	public GameObject GetAnimalWeapon()
	{
		return this._weapon;
	}

	/// <summary>
	/// Adding a buff that is already present stacks it, raising its count and marking it fresh,
	/// instead of creating a second entry.
	/// </summary>
	public void AddAnimalBuff(BuffType type, int FromAniPosID = 0)
	{
		for (int i = 0; i < this._continueDamageList.Count; i++)
		{
			bool flag = this._continueDamageList[i]._buffType == (int)type;
			if (flag)
			{
				this._continueDamageList[i]._damageCounts++;
				this._continueDamageList[i]._firstIn = true;
				return;
			}
		}
		// The flower-mouth and ice buffs pass false to AddContinueDamage while every other buff
		// passes true.
		bool flag2 = type == BuffType.大嘴花 || type == BuffType.冰块;
		ContinueDamageInfo cdi = new ContinueDamageInfo
		{
			_damage = 0.0,
			_damageCounts = 1,
			_buffType = (int)type,
			_firstIn = true,
			_tFromAniPosID = FromAniPosID
		};
		if (flag2)
		{
			base.AddContinueDamage(cdi, false);
		}
		else
		{
			base.AddContinueDamage(cdi, true);
		}
	}

	/// <summary>
	/// The entry is zeroed rather than removed, so list indices stay stable; only the first match
	/// is touched.
	/// </summary>
	public void CancelAnimalBuff(BuffType type)
	{
		for (int i = 0; i < this._continueDamageList.Count; i++)
		{
			bool flag = this._continueDamageList[i]._buffType == (int)type;
			if (flag)
			{
				this._continueDamageList[i]._damageCounts = 0;
				this._continueDamageList[i]._firstIn = false;
				break;
			}
		}
	}

	public int GetAnimalBuffCounts(BuffType type)
	{
		for (int i = 0; i < this._continueDamageList.Count; i++)
		{
			bool flag = this._continueDamageList[i]._buffType == (int)type;
			if (flag)
			{
				// The goat power buff always reports 1, whatever its stacked count.
				bool flag2 = type == BuffType.山羊之力;
				int result;
				if (flag2)
				{
					result = 1;
				}
				else
				{
					result = this._continueDamageList[i]._damageCounts;
				}
				return result;
			}
		}
		return 0;
	}

	public override int GetObjRealID()
	{
		return this.ObjIndex.typeID;
	}

	public override int GetObjTypeID(bool ignoreLongMao = true)
	{
		// Type 10013 takes the animal ID of its weapon unless ignoreLongMao is false, in which
		// case 10013 itself is returned.
		bool flag = this.GetObjRealID() % 10000 + 10000 == 10013;
		int result;
		if (flag)
		{
			bool flag2 = ignoreLongMao;
			if (flag2)
			{
				DataWeapons data = TableWeapons.Instance.GetData(this.WeaponID);
				result = data.animal_id;
			}
			else
			{
				result = 10013;
			}
		}
		else
		{
			result = base.GetObjTypeID(ignoreLongMao);
		}
		return result;
	}

	/// <summary>
	/// Coin award is base + step * (level + quality bonus), with the base and step halving for each
	/// layer: 144/16, 72/8, 36/4, 18/2. For example, layer 2 at level 3 with quality 2 gives 72 + 8
	/// * (3 + 2) = 112. Quality must be 1 to 4 or the array index goes out of range.
	/// </summary>
	public int GetPiggyAward()
	{
		int[] array = new int[]
		{
			0,
			2,
			4,
			6
		};
		bool flag = (int)this._layer == 1;
		int result;
		if (flag)
		{
			result = 144 + 16 * ((int)this.Level + array[TableAnimals.Instance.GetData(this.GetObjRealID()).quality - 1]);
		}
		else
		{
			bool flag2 = (int)this._layer == 2;
			if (flag2)
			{
				result = 72 + 8 * ((int)this.Level + array[TableAnimals.Instance.GetData(this.GetObjRealID()).quality - 1]);
			}
			else
			{
				bool flag3 = (int)this._layer == 3;
				if (flag3)
				{
					result = 36 + 4 * ((int)this.Level + array[TableAnimals.Instance.GetData(this.GetObjRealID()).quality - 1]);
				}
				else
				{
					bool flag4 = (int)this._layer == 4;
					if (flag4)
					{
						result = 18 + 2 * ((int)this.Level + array[TableAnimals.Instance.GetData(this.GetObjRealID()).quality - 1]);
					}
					else
					{
						Debug.LogError("errorLayer " + this._layer + "," + base.gameObject.name);
						result = 1;
					}
				}
			}
		}
		return result;
	}

	/// <summary>
	/// The enemy side depends on mode: against AI with the AI on the left, or as a non-AI client,
	/// the right list is the enemy; in every other case the left list is.
	/// </summary>
	public bool IsEnemy()
	{
		bool flag = GameConfige._isPlayWithAI && GameConfige._isPlayWithAIAtLeft;
		if (flag)
		{
			bool flag2 = GameManager.Instance._rightAnimalList.Contains(base.gameObject);
			if (flag2)
			{
				return true;
			}
		}
		else
		{
			bool flag3 = !GameConfige._isPlayWithAI && GameConfige._isClient;
			if (flag3)
			{
				bool flag4 = GameManager.Instance._rightAnimalList.Contains(base.gameObject);
				if (flag4)
				{
					return true;
				}
			}
			else
			{
				bool flag5 = GameManager.Instance._leftAnimalList.Contains(base.gameObject);
				if (flag5)
				{
					return true;
				}
			}
		}
		return false;
	}
}
