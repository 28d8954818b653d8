/*
 * Drives one animal unit in battle. At start it builds rope-style arm joints. Each frame it
 * compares Hp with the previous frame to trigger the death camera, kill bookkeeping, hit sounds
 * and face updates. Damage, laughing, scaring and buff stacks all go through an optional
 * AnimalFaces component. OnDamage and OnDeath only set state such as Canlaugh and scareTimer, and
 * Update reacts to the Hp change afterwards. Buffs are ContinueDamageInfo entries keyed by buff
 * type in the inherited _continueDamageList, and CheckHp and GetPiggyAward scale values by tree ID
 * and the _layer field.
 */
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
    /// <summary>
    /// -1 means not yet read; WeaponID fills it from the animal table on first access and returns
    /// the cached value after that.
    /// </summary>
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
	/// <summary>
	/// Seconds during which OnScare does nothing; OnDamage sets it to 1 and Update counts it down
	/// by frame time.
	/// </summary>
	private float scareTimer;
	[HideInInspector]
	public Vector2 _speed_dir;
	private Vector3 _lastPos;
	[HideInInspector]
	public AnimalFaces _face;
	public List<BuffType> animalInitBuffList = new List<BuffType>();

	/// <summary>
	/// Lazily cached ObjIndex on this object; its typeID is the real ID used by GetObjRealID and
	/// the table lookups.
	/// </summary>
	private ObjIndex ObjIndex
	{
		get
		{
			bool notCached = this._objIndex == null;
			if (notCached)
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
			bool notCached = this._weaponID < 0;
			if (notCached)
			{
				DataAnimals animalData = TableAnimals.Instance.GetData(this.ObjIndex.typeID);
				this._weaponID = animalData.weapon_id;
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
		// These finds must run before Start, which adds a joint to monkeyArm and would fail if
		// arm_shot were missing.
		this.monkeyBody = base.transform.Find("monkeyBody");
		this.monkeyArm = base.transform.Find("arm_shot");
		this.MonkeyHangArm = base.transform.Find("arm_hang");
	}

	public override void Start()
	{
		base.Start();
		int objTypeID = this.GetObjTypeID(false);
		RYStringJoint2D armJoint = this.monkeyArm.gameObject.AddComponent<RYStringJoint2D>();
		bool onLeft = GameManager.Instance._leftAnimalList.Contains(base.gameObject);
		if (onLeft)
		{
			armJoint.dir = RYStringJoint2D.Dir.left;
		}
		else
		{
			armJoint.dir = RYStringJoint2D.Dir.right;
		}
		// The type ID is taken with ignoreLongMao false, so a 10013-class animal reads its own
		// entry rather than its weapon's animal, and the dictionary must hold that key.
		armJoint.angle = GameDefines.AnimalArmAngleDic[objTypeID];
		Transform secondArm = base.transform.Find("arm_shot2");
		bool hasSecondArm = secondArm != null;
		if (hasSecondArm)
		{
			RYStringJoint2D secondArmJoint = secondArm.gameObject.AddComponent<RYStringJoint2D>();
			bool secondOnLeft = GameManager.Instance._leftAnimalList.Contains(base.gameObject);
			if (secondOnLeft)
			{
				secondArmJoint.dir = RYStringJoint2D.Dir.left;
			}
			else
			{
				secondArmJoint.dir = RYStringJoint2D.Dir.right;
			}
			// The second arm mirrors the first by taking the negated angle.
			secondArmJoint.angle = -GameDefines.AnimalArmAngleDic[objTypeID];
		}
		base.Invoke("CheckBella", 0.1f);
	}

	private bool IsBella
	{
		get
		{
			// True only in a non-PVP BattleScene on stage IDs 501 through 505, for a right-side
			// animal whose real ID is not 10001.
			return SystemBasis<SceneLoadManager>.Instance.CurrentScene is BattleScene && !GameConfige._isPVP && GameConfige.stageID >= 501 && GameConfige.stageID <= 505 && GameManager.Instance._rightAnimalList.Contains(base.gameObject) && this.GetObjRealID() != 10001;
		}
	}

	private void CheckBella()
	{
		bool isBella = this.IsBella;
		if (isBella)
		{
			// Zero IDs silence the death and hit sounds, because Update plays them only for
			// non-zero IDs.
			this.BeAttackAudioID = 0;
			this.DeathAudioID = 0;
			this.LaughAudioID = 0;
		}
	}

	/// <summary>
	/// Picks a bounce count from halving probability bands. A roll below 0.5 gives 2, a roll in
	/// (0.5, 0.75) gives 3 and a roll in (0.75, 0.875) gives 4, continuing up to 9 for the band
	/// ending at 0.99609375. For example, a roll of 0.8 misses the i=2 band, bandStart becomes
	/// 0.75, and i=3 matches, returning 4.
	/// </summary>
	public int GetWuGuiReboundCounts()
	{
		int result = 2;
		float roll = UnityEngine.Random.Range(0f, 1f);
		float bandStart = 0.5f;
		bool belowHalf = (double)roll < 0.5;
		if (belowHalf)
		{
			result = 2;
		}
		else
		{
			for (int i = 2; i < 9; i++)
			{
				bool inBand = (double)roll > (double)bandStart && (double)roll < (double)bandStart + (double)Mathf.Pow(0.5f, (float)i);
				if (inBand)
				{
					result = i + 1;
					break;
				}
				bandStart += Mathf.Pow(0.5f, (float)i);
			}
			// No band yields 2, so a result still at 2 means nothing matched, for example a roll
			// above the last band or exactly on a boundary such as 0.5; such rolls give 10.
			bool noBandMatched = result == 2;
			if (noBandMatched)
			{
				result = 10;
			}
		}
		return result;
	}

	public override void Update()
	{
		base.Update();
		// _lastHp still holds the previous frame's Hp here, so this fires on the frame Hp first
		// drops to zero or below, unless hasSetLook is already set.
		bool justDied = this.Hp <= 0f && this._lastHp > 0f && !this.hasSetLook;
		if (justDied)
		{
			CameraManager.Instance.GoToBulletTime();
			CameraManager.Instance.SetLookAtPos(base.transform.Find("monkeyBody"), null, true);
			GameManager.Instance.AddCurrentTurnKill(this);
			// Only type 10017 changes the shared death state: -1 when this object is in the left
			// list, 1 otherwise. Other types keep the current value.
			GameManager.Instance._ThisTurnTuZiDeathState = ((this.GetObjTypeID(false) == 10017) ? ((!GameManager.Instance._leftList.Contains(base.gameObject)) ? 1 : -1) : GameManager.Instance._ThisTurnTuZiDeathState);
			bool hasDeathAudio = this.DeathAudioID != 0;
			if (hasDeathAudio)
			{
				SystemBasis<AudioManager>.Instance.play((AudioFile)this.DeathAudioID, Vector3.zero, 1f, false);
			}
		}
		// A zero _lastHp is treated as not yet recorded, so the first non-zero Hp seeds it without
		// counting as a change.
		bool lastHpUnset = this._lastHp == 0f && this.Hp != 0f;
		if (lastHpUnset)
		{
			this._lastHp = this.Hp;
		}
		bool hpChanged = this._lastHp != this.Hp;
		if (hpChanged)
		{
			// The hit sound plays only for an Hp loss that leaves the animal alive; the death
			// sound above covers the fatal frame.
			bool playHitAudio = this._lastHp > this.Hp && this.BeAttackAudioID != 0 && this.Hp > 0f;
			if (playHitAudio)
			{
				SystemBasis<AudioManager>.Instance.play((AudioFile)this.BeAttackAudioID, Vector3.zero, 1f, false);
			}
			this._lastHp = this.Hp;
			GameManager.Instance.SetCheckMass(0.3f);
			this.CheckDisPlayHurts();
			// On a direct death, joints on _hangTrans that connect to arm_hang are disabled, so
			// the body stops hanging from that arm.
			bool diedDirectly = this.Hp <= 0f && this._directDeath;
			if (diedDirectly)
			{
				Joint2D[] hangJoints = this._hangTrans.GetComponents<Joint2D>();
				foreach (Joint2D joint2D in hangJoints)
				{
					bool hangsOnArm = joint2D.connectedBody.transform == base.transform.Find("arm_hang");
					if (hangsOnArm)
					{
						joint2D.enabled = false;
					}
				}
			}
		}
		// Raw displacement of the body since the previous Update, not divided by frame time.
		this._speed_dir = (Vector2)(this.GetBodyTrans().position - this._lastPos);
		this._lastPos = this.GetBodyTrans().position;
		bool scareActive = this.scareTimer > 0f;
		if (scareActive)
		{
			this.scareTimer -= Time.deltaTime;
		}
		bool faceMissing = this._face == null && !GameManager.Instance.bInitAnimalFace;
		if (faceMissing)
		{
			GameManager.Instance.bInitAnimalFace = true;
		}
	}

	private void CheckDisPlayHurts()
	{
		bool hasFace = this._face != null;
		if (hasFace)
		{
			bool directDeath = this._directDeath;
			if (directDeath)
			{
				// The face is refreshed only on a direct death; for example, Hp 30 of 120 passes
				// 0.25.
				float percent = this.Hp / this.InitialHp;
				this._face.RefreshState(percent);
			}
		}
	}

	public override void OnDeath(DamageType damageType)
	{
		base.OnDeath(damageType);
		bool hasFace = this._face != null;
		if (hasFace)
		{
			float hpRatio = this.Hp / this.InitialHp;
			// A negative ratio passes 5 instead of 1; for example, Hp -10 of 100 gives -0.1 and 5.
			// If the 冰块 buff is active, the face is unfrozen and the sound and particle 133 play,
			// but the buff is not cancelled here.
			this._face.Hurt(hpRatio, (hpRatio < 0f) ? 5 : 1);
			bool isFrozen = GameManager.Instance.IsObjGetBuff(base.gameObject, BuffType.冰块);
			if (isFrozen)
			{
				bool faceFound = base.GetComponent<AnimalATKAndDamage>()._face != null;
				if (faceFound)
				{
					base.GetComponent<AnimalATKAndDamage>()._face.SetFrozen(false);
				}
				SystemBasis<AudioManager>.Instance.play(AudioFile.Potato_Cry_Pi, Vector3.zero, 1f, false);
				SystemBasis<ParticleManager>.Instance.CreateParticleEffect(this.GetBodyTrans(), 133, false, false, true);
			}
		}
		bool hasSleepParticle = this.SleepParticleID != 0;
		if (hasSleepParticle)
		{
			SystemBasis<ParticleManager>.Instance.EndParticleEffect(this.SleepParticleID);
		}
		// Cleared on every call, so a repeated call finds 0 and skips EndParticleEffect.
		this.SleepParticleID = 0;
	}

	public override void OnDamage(float damage, DamageType damageType)
	{
		base.OnDamage(damage, damageType);
		// Records whether this hit was a 小猪武器; AnimalLaugh reads the flag and then resets it to
		// true.
		this.Canlaugh = (damageType != DamageType.小猪武器);
		bool hasFace = this._face != null;
		if (hasFace)
		{
			float hpRatio = this.Hp / this.InitialHp;
			// IDs fold to their class by typeID % 10000 + 10000, so 20025 and 10025 both take the
			// PigEat branch.
			bool notPig = this.GetObjRealID() % 10000 + 10000 != 10025;
			if (notPig)
			{
				this._face.Hurt(hpRatio, (hpRatio < 0f) ? 5 : 1);
			}
			else
			{
				// When CanAniamlAttack allows it, the hit heals by XiaoZhuArr[0] + XiaoZhuArr[1] *
				// level. Real IDs above _infiniteID count three extra levels, so level 2 uses 5.
				bool canAttack = GameManager.Instance.CanAniamlAttack(base.gameObject);
				if (canAttack)
				{
					int healLevel = (int)this.Level;
					bool isInfinite = this.GetObjRealID() > GameDefines._infiniteID;
					if (isInfinite)
					{
						healLevel += 3;
					}
					this.RecoverHp((float)(GameDefines.XiaoZhuArr[0] + GameDefines.XiaoZhuArr[1] * healLevel));
					this._face.PigEat(this.GetObjRealID() > GameDefines._infiniteID, GameManager.Instance._leftAnimalList.Contains(base.gameObject));
				}
				else
				{
					this._face.Hurt(this.Hp / this.InitialHp, 1f);
				}
			}
			// Any hit on an animal with a face blocks OnScare for one second.
			this.scareTimer = 1f;
		}
		// Any non-zero damage breaks the 冰块 buff: the face is unfrozen, the sound and particle
		// play, and the buff count drops to zero.
		bool breaksIce = GameManager.Instance.IsObjGetBuff(base.gameObject, BuffType.冰块) && damage != 0f;
		if (breaksIce)
		{
			bool faceFound = base.GetComponent<AnimalATKAndDamage>()._face != null;
			if (faceFound)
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
		// A living animal with a face laughs, or shows Scare if its last hit was a 小猪武器; the flag
		// returns to true either way.
		bool hasLivingFace = this._face != null && this.Hp > 0f;
		if (hasLivingFace)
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
		this.Canlaugh = true;
	}

	public void AnimalLookAt(Transform target)
	{
		bool hasFace = this._face != null;
		if (hasFace)
		{
			this._face.LookAt(target);
		}
	}

	public void OnScare()
	{
		bool canScare = this._face != null && this.scareTimer <= 0f;
		if (canScare)
		{
			this._face.Scare();
		}
	}

	public override float CheckHp()
	{
		// On balloon stages a right-side animal reports its raw Hp with no layer scaling.
		bool isBalloonStage = GameConfige._gameType == GameType.Stage_balloon || GameConfige._gameType == GameType.Stage_New_Balloon;
		if (isBalloonStage)
		{
			bool onRight = base.gameObject.layer == LayerMask.NameToLayer(Layers._right);
			if (onRight)
			{
				return (float)this.Hp;
			}
		}
		// Every other case scales the base value by a per-layer coefficient, and each tree ID
		// allows its own layers: tree 1 allows 2 and 3, tree 2 allows 2 to 4, and tree 3 allows 1,
		// 2 and 4. Any other tree or layer logs an error and returns 0.
		int treeId = 0;
		bool onLeft = base.gameObject.layer == LayerMask.NameToLayer(Layers._left);
		if (onLeft)
		{
			treeId = PlayerData.Instance.GetLeftTreeID();
		}
		else
		{
			treeId = PlayerData.Instance.GetRightTreeID();
		}
		bool isTree1 = treeId == 1;
		float result;
		if (isTree1)
		{
			bool isLayer2 = (int)this._layer == 2;
			if (isLayer2)
			{
				result = base.CheckHp() * GameDefines._animalHPCOE_2;
			}
			else
			{
				bool isLayer3 = (int)this._layer == 3;
				if (isLayer3)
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
			bool isTree2 = treeId == 2;
			if (isTree2)
			{
				bool isLayer2 = (int)this._layer == 2;
				if (isLayer2)
				{
					result = base.CheckHp() * GameDefines._animalHPCOE_2;
				}
				else
				{
					bool isLayer3 = (int)this._layer == 3;
					if (isLayer3)
					{
						result = base.CheckHp() * GameDefines._animalHPCOE_3;
					}
					else
					{
						bool isLayer4 = (int)this._layer == 4;
						if (isLayer4)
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
				bool isTree3 = treeId == 3;
				if (isTree3)
				{
					bool isLayer1 = (int)this._layer == 1;
					if (isLayer1)
					{
						result = base.CheckHp() * GameDefines._animalHPCOE_1;
					}
					else
					{
						bool isLayer2 = (int)this._layer == 2;
						if (isLayer2)
						{
							result = base.CheckHp() * GameDefines._animalHPCOE_2;
						}
						else
						{
							bool isLayer4 = (int)this._layer == 4;
							if (isLayer4)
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
		int audioId = -1;
		// The DamageType's integer value is the weapon table key, and that weapon's
		// hit_animal_audio_id plays on top of the base sound.
		DataWeapons weaponData = TableWeapons.Instance.GetData((int)type);
		audioId = weaponData.hit_animal_audio_id;
		SystemBasis<AudioManager>.Instance.play((AudioFile)audioId, Vector3.zero, 1f, false);
	}

	public GameObject GetAnimalWeapon()
	{
		return this._weapon;
	}

	public void AddAnimalBuff(BuffType type, int FromAniPosID = 0)
	{
		// A buff type that is already listed only gains a stack and is marked _firstIn again; no
		// second entry is added.
		for (int i = 0; i < this._continueDamageList.Count; i++)
		{
			bool isSameBuff = this._continueDamageList[i]._buffType == (int)type;
			if (isSameBuff)
			{
				this._continueDamageList[i]._damageCounts++;
				this._continueDamageList[i]._firstIn = true;
				return;
			}
		}
		// New entries carry no damage. 大嘴花 and 冰块 pass false to AddContinueDamage, and every other
		// type passes true.
		bool blocksLaugh = type == BuffType.大嘴花 || type == BuffType.冰块;
		ContinueDamageInfo cdi = new ContinueDamageInfo
		{
			_damage = 0.0,
			_damageCounts = 1,
			_buffType = (int)type,
			_firstIn = true,
			_tFromAniPosID = FromAniPosID
		};
		if (blocksLaugh)
		{
			base.AddContinueDamage(cdi, false);
		}
		else
		{
			base.AddContinueDamage(cdi, true);
		}
	}

	public void CancelAnimalBuff(BuffType type)
	{
		// Zeroes the count of the first matching entry but keeps the entry in the list.
		for (int i = 0; i < this._continueDamageList.Count; i++)
		{
			bool isSameBuff = this._continueDamageList[i]._buffType == (int)type;
			if (isSameBuff)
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
			bool isSameBuff = this._continueDamageList[i]._buffType == (int)type;
			if (isSameBuff)
			{
				// 山羊之力 reports 1 whenever its entry exists, even after CancelAnimalBuff has zeroed
				// its count.
				bool isGoatPower = type == BuffType.山羊之力;
				int result;
				if (isGoatPower)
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
		// For IDs folding to 10013, the default returns the animal_id of this animal's weapon,
		// while ignoreLongMao false returns 10013 itself.
		bool isLongMao = this.GetObjRealID() % 10000 + 10000 == 10013;
		int result;
		if (isLongMao)
		{
			bool useWeaponAnimal = ignoreLongMao;
			if (useWeaponAnimal)
			{
				DataWeapons weaponData = TableWeapons.Instance.GetData(this.WeaponID);
				result = weaponData.animal_id;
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

	public int GetPiggyAward()
	{
		// Bonus levels for quality 1 to 4; the table quality must lie in that range to index this
		// array.
		int[] qualityBonus = new int[]
		{
			0,
			2,
			4,
			6
		};
		// Each deeper layer halves both the base and the per-level step. For example, level 3 at
		// quality 2 gives 144 + 16 * 5 = 224 on layer 1, 112 on layer 2, 56 on layer 3 and 28 on
		// layer 4. Other layers log an error and return 1.
		bool isLayer1 = (int)this._layer == 1;
		int result;
		if (isLayer1)
		{
			result = 144 + 16 * ((int)this.Level + qualityBonus[TableAnimals.Instance.GetData(this.GetObjRealID()).quality - 1]);
		}
		else
		{
			bool isLayer2 = (int)this._layer == 2;
			if (isLayer2)
			{
				result = 72 + 8 * ((int)this.Level + qualityBonus[TableAnimals.Instance.GetData(this.GetObjRealID()).quality - 1]);
			}
			else
			{
				bool isLayer3 = (int)this._layer == 3;
				if (isLayer3)
				{
					result = 36 + 4 * ((int)this.Level + qualityBonus[TableAnimals.Instance.GetData(this.GetObjRealID()).quality - 1]);
				}
				else
				{
					bool isLayer4 = (int)this._layer == 4;
					if (isLayer4)
					{
						result = 18 + 2 * ((int)this.Level + qualityBonus[TableAnimals.Instance.GetData(this.GetObjRealID()).quality - 1]);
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
	/// With AI on the left, or as a client without AI, right-side animals are enemies; in every
	/// other mode, left-side animals are.
	/// </summary>
	public bool IsEnemy()
	{
		bool aiOnLeft = GameConfige._isPlayWithAI && GameConfige._isPlayWithAIAtLeft;
		if (aiOnLeft)
		{
			bool onRight = GameManager.Instance._rightAnimalList.Contains(base.gameObject);
			if (onRight)
			{
				return true;
			}
		}
		else
		{
			bool nonAiClient = !GameConfige._isPlayWithAI && GameConfige._isClient;
			if (nonAiClient)
			{
				bool onRight = GameManager.Instance._rightAnimalList.Contains(base.gameObject);
				if (onRight)
				{
					return true;
				}
			}
			else
			{
				bool onLeft = GameManager.Instance._leftAnimalList.Contains(base.gameObject);
				if (onLeft)
				{
					return true;
				}
			}
		}
		return false;
	}
}
