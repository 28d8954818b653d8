/*
 * Holds hit points for battle pieces (animals, boards, knots and ropes), applies incoming hits
 * with stage, mode and buff multipliers, and handles death, the floating HP bar, fade alpha and
 * buff visuals. Init sets max HP through CheckHp, picks _objType from the attached component and
 * announces the HP bar. After that, Update runs the alpha fade, the bar timer and the formation
 * check every frame. Over-time buffs live in _continueDamageList: CheckContinueDamage ticks them
 * and sums their damage, then CheckWhenCameraLookAt applies that sum through TakeDamage and prunes
 * spent entries. _ChildrenList, filled through FindParent, lets a dying piece zero every piece
 * registered under it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class ATKAndDamage : MonoBehaviour
{
	/// <summary>
	/// Compared with fixed ids in TakeDamage's scripted stage rules and with the invincible_pos_id
	/// lists in CheckLockHp.
	/// </summary>
	public int ATKID;
	/// <summary>
	/// Filled only through AddChild, which descendants call from FindParent. When this piece dies,
	/// every entry is forced to Hp 0. Destroyed entries become null, so each loop over the list
	/// skips them.
	/// </summary>
	public List<Transform> _ChildrenList = new List<Transform>();

	/// <summary>
	/// In the balloon game types, TakeDamage ignores every hit while this is false.
	/// </summary>
	public bool isInBattle = false;

	/// <summary>
	/// For animals, CheckHp scales the current value (the serialized default) by the level, and
	/// Init stores the result here. Init should therefore run once, because a second call would
	/// scale the already scaled value.
	/// </summary>
	public CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat Hp = 90f;

	//记录初始生命值
	[HideInInspector]
	public CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat InitialHp;

	/// <summary>
	/// Stays at its default until Init picks it from the first matching component. Almost every
	/// per-type branch below reads it.
	/// </summary>
	public ObjType _objType;

	protected CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat _lastHp;

	//每回合回血量
	public float currentTurnRecover;

	//真实ID
	protected CodeStage.AntiCheat.ObscuredTypes.ObscuredInt realID;

	//layer反应动物等级，板等级为0,绳子为1
	public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt _layer = 0;

	//死亡类型
	[HideInInspector]
	public DamageType deathType;

	/// <summary>
	/// Child i of the bar belongs to layer i, and animals use layer-1. Each such child's first
	/// child is the real fill sprite, and that sprite's own first child is the trailing fill that
	/// UpdateHPBar animates. Every use here except PracticeHPBarChanged first checks for null.
	/// </summary>
	public Transform _hpBar;

	public Transform _lastHpBarOpen;

	/// <summary>
	/// Seconds left to show the bar after a hit. TakeDamage sets it to 3. From 3 down to 2.5 the
	/// bar holds, from 2.5 to 2 the trailing fill slides, and below 1 the alpha fades with the
	/// timer.
	/// </summary>
	private float HpBarTimer;

	[HideInInspector]
	public float lastDisPlayHpAmount = 1f; //记录血量被扣减前的值

	/// <summary>
	/// Set on each displayed hit. UpdateHPBar clears it once the trailing fill has caught up with
	/// the real fill.
	/// </summary>
	private bool bCheckHpBarFlash = false;

	/// <summary>
	/// Plain wrapper over deathType. TakeDamage writes it on death, both for this piece and for
	/// each child.
	/// </summary>
	public DamageType DeathType
	{
		get { return deathType; }
		set { deathType = value; }
	}

	/// <summary>
	/// Passed with GetObjRealID to Util.GetObjLevelValue in CheckHp. Other pieces' TakeDamage also
	/// reads it as the attacker level for the frozen-hit bonus.
	/// </summary>
	public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt Level;

	/// <summary>
	/// Particle id of the buff-15 effect, where 0 means none exists. CheckEff creates the effect
	/// only while this is 0, and CheckCancelBuff ends it and writes 0 back.
	/// </summary>
	public int longBaoBaoFireID;

	/// <summary>
	/// Each entry carries a buff type, a remaining tick count, a per-tick damage and a first-tick
	/// flag. Entries whose count has reached 0 stay in the list until the next RemoveAll in
	/// CheckContinueDamage or CheckWhenCameraLookAt.
	/// </summary>
	public List<ContinueDamageInfo> _continueDamageList = new List<ContinueDamageInfo>();

	public Transform _hangTrans;

	/// <summary>
	/// Cleared on children that die through their parent's death rather than through their own hit.
	/// </summary>
	public bool _directDeath = true;

	[HideInInspector]
	public float needToBeAlpha = 1f;
	/// <summary>
	/// Elapsed time of the current fade. A value of 0 tells AlphaUpdate to capture the current
	/// alpha as the start of a new fade.
	/// </summary>
	protected float alphaTimer = 0f;
	protected float lastAlpha = 0f;
	/// <summary>
	/// The value -1 means the board, knot and rope branches of AlphaUpdate have not yet read the
	/// material alpha.
	/// </summary>
	protected float currentAlpha = -1;
	private float curDisplayDamage = 0f;
	/// <summary>
	/// Together with curDisplayDamage, this is reset whenever TakeDamage sees a new turn number.
	/// </summary>
	private int curDisplayDamageTurn = 0;
	/// <summary>
	/// Particle id of the effect made by ShowSaiyanEffect, where 0 means none. Any older effect is
	/// ended before a new one is created, so only one exists at a time.
	/// </summary>
	protected int cureffect_id_saiyan = 0;

	/// <summary>
	/// SetAlpha hides this object at alpha 0 and shows and replays it at alpha 1.
	/// </summary>
	private GameObject saiyan_effect_obj;
	//算编队严重撞在一起的时间计数器
	private int CrashCounter = 0;

	/// <summary>
	/// Walks every ancestor, not just the nearest one. Each ATKAndDamage ancestor gets this
	/// transform added to its children, and each board ancestor raises _layer by one. For example,
	/// a rope under a board that is itself under a board ends at _layer 2. This must run before
	/// Init, because RefreshBoard and the HP bar index by _layer. Calling it twice would add
	/// duplicate entries and double the increments.
	/// </summary>
	public void FindParent()
	{
		Transform t = transform.parent;
		while (t != null)
		{
			if (t.GetComponent<ATKAndDamage>())
			{
				t.GetComponent<ATKAndDamage>().AddChild(transform);
				if(t.GetComponent<BoardATKAndDamage>())
				{
					_layer++;
				}
			}
			t = t.parent;
		}
	}

	public virtual void Start()
	{
	}

	/// <summary>
	/// Order matters here. CheckHp reads the serialized Hp and Level, so Level must already be set.
	/// InitialHp becomes the cap used by RecoverHp and the denominator of the bar fill. If a piece
	/// carries none of the four components, _objType keeps its previous value.
	/// </summary>
	public virtual void Init()
	{
		Hp = CheckHp();
		InitialHp = Hp;
		_lastHp = Hp;
		RefreshBoard();
		//初始化ObjType
		if(GetComponent<AnimalATKAndDamage>())
		{
			_objType = ObjType.Animal;
		}
		else if (GetComponent<BoardATKAndDamage>())
		{
			_objType = ObjType.Board;
		}
		else if (GetComponent<knotATKAndDamage>())
		{
			_objType = ObjType.Knot;
		}
		else if (GetComponent<StringATKAndDamage>())
		{
			_objType = ObjType.Rope;
		}
        InitHPBar();
    }

    //初始化血条
    public void InitHPBar()
    {
        // Sends the piece and its layer to whatever listens for EID_InitHpBar, and nothing else
        // happens here.
        SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_InitHpBar, new Event_InitHpBar()
        {
            atk = this,
            layer = (int)_layer
        });
    }

    //刷新骨牌信息
    public virtual void RefreshBoard()
	{
		// Only boards change. Their row in TableBoards lists a shape id per layer, so _layer has
		// to be a valid index into board_type. The mesh comes from the prefab loaded at
		// Models/Board/<id>, while the collider outline and hinge anchor come from the shape
		// table.
		BoardATKAndDamage baad = GetComponent<BoardATKAndDamage>();
		if (baad != null)
		{
			DataBoards data = TableBoards.Instance.GetData(baad.GetObjTypeID());
			int boardid = data.board_type[_layer];
			//更改骨牌模型
			DataBoardShape shapedata = TableBoardShape.Instance.GetData(boardid);
			//优化：使用字符串拼接代替内插算法
			GetComponent<MeshFilter>().mesh = SystemBasis<ResourceManager>.Instance.GetResource<GameObject>("Models/Board/" + boardid).GetComponent<MeshFilter>().sharedMesh;
			GetComponent<MeshFilter>().mesh = SystemBasis<ResourceManager>.Instance.GetResource<GameObject>("Models/Board/" + boardid).GetComponent<MeshFilter>().sharedMesh;

            //更改碰撞体大小
            GetComponent<PolygonCollider2D>().points = shapedata.points.ToArray();
            GetComponent<PolygonCollider2D>().points = shapedata.points.ToArray();
			//更改锚点
			GetComponent<HingeJoint2D>().anchor = shapedata.anchor_point;
		}
	}

	/// <summary>
	/// Defers the recheck to a coroutine so that it runs a few frames after the caller.
	/// </summary>
	public void CheckCancelAllBuff()
	{

        StartCoroutine(DelayCheckBuff());
    }

    public IEnumerator DelayCheckBuff()
    {
        // Each yield of 0 resumes on the next frame, so the checks below run three frames later.
        yield return 0;
        yield return 0;
        yield return 0;
        // CheckCancelBuff zeroes no counts. For each type, it either restores the visual when no
        // active entry of that type remains or reapplies the effect. Boards and ropes are not
        // rechecked here.
        if (this.GetComponent<knotATKAndDamage>())
        {
            CheckCancelBuff(BuffType.大嘴花);
        }
        else if (this.GetComponent<AnimalATKAndDamage>())
        {
            CheckCancelBuff(BuffType.香蕉);
            CheckCancelBuff(BuffType.毒蛇武器);
            CheckCancelBuff(BuffType.冰块);
            CheckCancelBuff(BuffType.反弹);
            CheckCancelBuff(BuffType.乌龟反弹);
            CheckCancelBuff(BuffType.睡眠);
        }
        //只能取消Buff，不能取消DeBuff

    }
    //刷新血条上的状态
    public virtual void Update()
	{
        // Alpha is updated before the bar, and the formation check runs last. All three run every
        // frame on every live piece.
        AlphaUpdate();
        UpdateHPBar();
		CheckFormationCrash();
    }

	/// <summary>
	/// 练习模式血条状态改变
	/// </summary>
	bool lastShowHPNumber = false;
	/// <summary>
	/// Switches the practice bar between numeric labels and the normal fill bar. Animals use index
	/// layer-1, clamped at 0, so an animal resting on one board (layer 1) uses child 0.
	/// </summary>
	void PracticeHPBarChanged()
	{
		if( GameConfige._practiceDisplayHPNumber )
		{
			int layer = (int)_layer;
			if( _objType == ObjType.Animal )
				layer--;
			if( layer < 0 )
				layer = 0;

			_hpBar.GetChild(layer).gameObject.SetActive(false);


			// The side is decided by position. A piece left of the center line shows the FR_MyHP
			// label, and one right of it shows FR_EnemyHP.
			bool isLeft = this.transform.position.x < GameDefines._centerLineX;
			_hpBar.Find("FR_MyHP").gameObject.SetActive(isLeft);
			_hpBar.Find("FR_EnemyHP").gameObject.SetActive(!isLeft);


			_hpBar.GetComponent<UIWidget>().alpha = 1;

			var child = this.transform.position.x < GameDefines._centerLineX ? _hpBar.Find("FR_MyHP") : _hpBar.Find("FR_EnemyHP");
			// Rounds up, so 0.2 remaining Hp still reads 1.
			child.Find("LB_HP").GetComponent<UILabel>().text = ((int)Mathf.Ceil(Hp)).ToString();
		}
		else
		{
			int layer = (int)_layer;
			if( _objType == ObjType.Animal )
				layer--;
			if( layer < 0 )
				layer = 0;

			_hpBar.GetChild(layer).gameObject.SetActive(true);

			_hpBar.Find("FR_MyHP").gameObject.SetActive(false);
			_hpBar.Find("FR_EnemyHP").gameObject.SetActive(false);

			// Turning the numbers off hides the whole bar and stops any running timer, so it
			// reappears only on the next hit.
			_hpBar.GetComponent<UIWidget>().alpha = 0;
			HpBarTimer = 0;
		}
	}
    private void UpdateHPBar()
	{
		// lastShowHPNumber starts false, so nothing happens until the practice flag first becomes
		// true. After that, this runs once per change.
		if(lastShowHPNumber != GameConfige._practiceDisplayHPNumber )
		{
			lastShowHPNumber = GameConfige._practiceDisplayHPNumber;

			PracticeHPBarChanged();
		}

        // In practice mode with numbers shown, the bar only tracks the piece and returns early.
        // The timer, flash and fade below never hide it there.
        if (GameConfige.stageID == GameDefines.PracticeStageID && !GameConfige._isPVP && GameConfige._practiceDisplayHPNumber)
        {
            float offsetY = 0;
            switch (_objType)
            {
                case ObjType.Animal:
                    offsetY = GameDefines.HP_BAR_OFFSET_ANI;
                    break;
                case ObjType.Board:
                    offsetY = GameDefines.HP_BAR_OFFSET_BOARD;
                    break;
                case ObjType.Knot:
                    offsetY = GameDefines.HP_BAR_OFFSET_KNOT;
                    break;
                case ObjType.Rope:
                    offsetY = GameDefines.HP_BAR_OFFSET_ROPE;
                    break;
            }
            if (_hpBar != null)
            {
                // Converts the body position, raised by a per-type offset, into NGUI world space
                // so the bar floats above the piece.
                _hpBar.transform.position = CameraManager.Instance.GetWorldPosToNGUIWorldPos(GetBodyTrans().position + new Vector3(0, offsetY, 0));
            }
            return;
        }

        // The bar only moves and animates while the post-hit timer runs. Otherwise it stays where
        // it was last placed.
        if (HpBarTimer > 0 && _hpBar != null)
        {
            HpBarTimer -= Time.deltaTime;
            //药水反射不显示血条，但是刷新停留的两秒为反射之前的值
            //刷新血条初始值为被扣减之前的值，方便血条扣减的动画效果
            if (HpBarTimer <= 2.5f && bCheckHpBarFlash)
            {
                Transform HpBarSpriteTrans;
                if (_objType == ObjType.Animal)
                    HpBarSpriteTrans = _hpBar.GetChild(Mathf.Max(0, _layer - 1)).GetChild(0).GetChild(0);
                else
                    HpBarSpriteTrans = _hpBar.GetChild(_layer).GetChild(0).GetChild(0);

                float amount;
                if (HpBarTimer > 2f)
                {
                    amount = Mathf.Lerp(lastDisPlayHpAmount, HpBarSpriteTrans.parent.GetComponent<UISprite>().fillAmount, (2.5f - HpBarTimer) / 0.5f);
                }
                else
                {
                    amount = HpBarSpriteTrans.parent.GetComponent<UISprite>().fillAmount;
                    bCheckHpBarFlash = false;
                }
                HpBarSpriteTrans.GetComponent<UISprite>().fillAmount = amount;
            }

            if (HpBarTimer < 1f)
            {
                // Alpha equals the remaining time, so the bar fades linearly to transparent during
                // the last second.
                _hpBar.GetComponent<UIWidget>().alpha = HpBarTimer;
            }

            float offsetY = 0;
            switch (_objType)
            {
                case ObjType.Animal:
                    offsetY = GameDefines.HP_BAR_OFFSET_ANI;
                    break;
                case ObjType.Board:
                    offsetY = GameDefines.HP_BAR_OFFSET_BOARD;
                    break;
                case ObjType.Knot:
                    offsetY = GameDefines.HP_BAR_OFFSET_KNOT;
                    break;
                case ObjType.Rope:
                    offsetY = GameDefines.HP_BAR_OFFSET_ROPE;
                    break;
            }
            _hpBar.transform.position = CameraManager.Instance.GetWorldPosToNGUIWorldPos(GetBodyTrans().position + new Vector3(0, offsetY, 0));
        }
        // A dead piece's bar is hidden every frame, whatever the timer says.
        if (Hp <= 0 && _hpBar != null)
		{
			_hpBar.GetComponent<UIWidget>().alpha = 0;
		}
	}

	/// <summary>
	/// Hides the bar when the piece is disabled, because the bar is not a child of this object and
	/// would otherwise stay on screen.
	/// </summary>
	void OnDisable()
	{
		if(_hpBar!=null)
		{
			_hpBar.GetComponent<UIWidget>().alpha = 0;
		}
	}


	/// <summary>
	/// Static, so it is shared by every piece. Once set, the tip with language id 20353 is not sent
	/// again while the flag stays true.
	/// </summary>
	public static bool _hasShow20353IDNewbeeTips = false;

	/// <summary>
	/// Static throttle that allows at most one capture per 0.3 seconds of real time across all
	/// pieces.
	/// </summary>
	static float last_capture_time = 0f;

	/// <summary>
	/// 播放截图过程
	/// </summary>
	/// <returns>The picturing.</returns>
	IEnumerator yieldPicturing()
	{
		// In PVP, the mode tips are hidden for the capture and switched back on after it.
		if( GameConfige._isPVP )
		{
			SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_SetModeTipsActive, new EventSetModeTipsActiveWhenCaptureCamera() { isOpen = false });
		}

		// Waits eight frame ends before capturing.
		for (int i = 0; i < 8; i++) {
			yield return new WaitForEndOfFrame();
		}

		Vector3 screenPos = CameraManager.Instance.MainCamera.WorldToScreenPoint(this.transform.position);
		// Screen.width and Screen.height are ints, so this division truncates. The rectangle built
		// below spans two thirds of the screen in each direction, centered on the piece.
		float _1_4_width = Screen.width / 3;
		float _1_4_height = Screen.height / 3;

		float leftTopX = screenPos.x - _1_4_width;
		float leftTopY = screenPos.y + _1_4_height;

		float rightBottomX = screenPos.x + _1_4_width;
		float rightBottomY = screenPos.y - _1_4_height;

		// Each clamp shifts the rectangle back on screen instead of shrinking it. For example, on
		// a 1920 by 1080 screen with the piece at x = 100, the half width is 640 and the left edge
		// would be -540. The right edge then moves from 740 to 1280, and the left edge becomes 0.
		// Screen y grows upward, so the top edge has the larger y.
		if (leftTopX < 0) {
			rightBottomX += -leftTopX;
			leftTopX = 0;
		}
		if (leftTopY > Screen.height) {
			rightBottomY -= ( leftTopY - Screen.height );
			leftTopY = Screen.height;
		}

		if ( rightBottomX > Screen.width ) {
			leftTopX -= (rightBottomX - Screen.width);
			rightBottomX = Screen.width;
		}

		if ( rightBottomY < 0 ) {
			leftTopY += -rightBottomY;
			rightBottomY = 0;
		}

		// Corners are truncated to whole pixels before being passed to Util.CaptureCamera.
		Vector3 left_top = new Vector3((int)leftTopX, (int)leftTopY);
		Vector3 right_bottom = new Vector3((int)rightBottomX, (int)rightBottomY);

		Util.CaptureCamera(left_top, right_bottom);

		if( GameConfige._isPVP )
		{
			SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_SetModeTipsActive, new EventSetModeTipsActiveWhenCaptureCamera() { isOpen = true });
		}
	}

    // 伤害计算
    public virtual void TakeDamage(float damage, DamageType damageType, bool showDamage = true)
	{
		// Steps run in this order: balloon gate, scripted story overrides, practice zeroing,
		// newbie tip, ResetAlpha, early return if already dead, multipliers, the fair-battle
		// divisor, the 流星火雨 cap, the display, the locked subtraction, the turn damage tally, the
		// hurt event, and finally the hit or death branch. Reordering them changes both the number
		// shown and the number applied.
		if(GameConfige._gameType == GameType.Stage_balloon || GameConfige._gameType== GameType.Stage_New_Balloon) {
			//气球熊出拳动画未播放完毕时，不叠加伤害
			if (!isInBattle)
				return;
		}

		// Fixed per-stage rules for non-PVP story stages. For example, on stage 104 at turn 4, a
		// 石头 hit on a piece whose ATKID is not 7000 becomes 30% of current Hp, so a piece with 90
		// Hp takes 27 whatever damage was passed in.
		if (!GameConfige._isPVP)
		{
			if (GameConfige.stageID == 104 && GameManager.Instance.Turns == 4)
			{
				if (ATKID != 7000 && damageType == DamageType.石头)
				{
					damage = Hp * 0.3f;
				}
				else if (ATKID == 7000)
				{
					// Raises the hit to at least the whole remaining Hp, so it is lethal unless
					// CheckLockHp holds the piece at 1.
					damage = Mathf.Max(Hp, damage);
				}
			}
			if (GameConfige.stageID == 101 && GameManager.Instance.Turns == 0 && ATKID != 14000)
			{
				damage = Hp * 0.3f;
			}

			if (GameConfige.stageID == 103 && damageType == DamageType.香蕉)
			{
				SystemBasis<AudioManager>.Instance.play(AudioFile.story_43_1, Vector3.zero, 1, false);
			}

			if (GameConfige.stageID == 104 && GameManager.Instance.Turns == 1 && ATKID == 115000)
			{
				SystemBasis<AudioManager>.Instance.play(AudioFile.story_44_1, Vector3.zero, 1, false);
			}
			if (GameConfige.stageID == 104 && GameManager.Instance.Turns == 2)
			{
				SystemBasis<AudioManager>.Instance.play(AudioFile.story_44_2, Vector3.zero, 1, false);
			}
			if (GameConfige.stageID == 104 && GameManager.Instance.Turns == 3 && ATKID == 115000)
			{
				SystemBasis<AudioManager>.Instance.play(AudioFile.story_44_3, Vector3.zero, 1, false);
			}
		}
		// With infinite practice on, the hit still passes through ShowDamage, which floors the
		// shown value at a minimum of 1.
		if (!GameConfige._isPVP && GameConfige.stageID == GameDefines.PracticeStageID
			&& GameConfige._practicInfinite == true)
		{
			damage = 0;
		}

        // Applies only during the first 8 battles the player has ever fought.
        int battleTimes = PlayerData.Instance.SumBattleTimesFromBeginning;
        if (battleTimes < 8 && !_hasShow20353IDNewbeeTips)
        {
            bool IsPlayerInTurnsNow;
            if (GameConfige._isPlayWithAI)
            {
                IsPlayerInTurnsNow = GameConfige._isPlayWithAIAtLeft;
            }
            else
            {
                IsPlayerInTurnsNow = GameConfige._isClient;
            }
            // Even turns belong to the local player when that player is on the left (or is the
            // client), and odd turns otherwise. The tip fires only for an animal at layer 1, or a
            // board or rope at layer 0.
            if ((IsPlayerInTurnsNow && GameManager.Instance.Turns % 2 == 0) || (!IsPlayerInTurnsNow && GameManager.Instance.Turns % 2 != 0))
            {
                if ((_objType == ObjType.Animal && _layer == 1) || (_objType == ObjType.Board && _layer == 0) || (_objType == ObjType.Rope && _layer == 0))
                {
                    SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_ShowTips_PVP, new Event_ShowTips() { label = Util.GetLanguageStr(20353) });
                    _hasShow20353IDNewbeeTips = true;
                }
            }
        }

        // Runs before the dead check, so even a hit on a dead piece snaps its renderers back to
        // opaque.
        ResetAlpha();
		if (Hp <= 0)
			return;

		// The 疯狂 mode doubles every hit before any other multiplier.
		if (GameConfige._specialTypeList.Contains(SpecialGameType.疯狂))
		{
			damage *= 2;
		}

		//检查拥有的Buff加伤状态(冰冻状态下的阵兽)
		if (_objType == ObjType.Animal)
		{
			//找到是哪个攻击敌方动物的对象
			if (GameManager.Instance.IsObjGetBuff(this.gameObject, BuffType.冰块))
			{
				// The first entry with _buffType 5 supplies the attacker's position id. If no such
				// entry exists, ATKposID stays 0 and the plain doubling branch below applies.
				int ATKposID = 0;
				foreach (ContinueDamageInfo info in _continueDamageList)
				{
					//获得攻击物对象的标志后break
					if (info._buffType == 5)
					{
						ATKposID = info._tFromAniPosID;
						break;
					}
				}
				//如果没有找到攻击动物对象，则普通伤害翻倍
				if (ATKposID == 0)
				{
					damage *= 2;
				}
				//如果找到了，按攻击者等级加成伤害
				else
				{
					int ATKLevel = 1;
					// Position ids above 100 are looked up in the left animal list, and all others
					// in the right list. If no animal matches, ATKLevel stays 1.
					if (ATKposID > 100)
					{
						foreach (GameObject go in GameManager.Instance._leftAnimalList)
						{
							if (ATKposID == go.GetComponent<ObjIndex>().posID)
							{
								ATKLevel = (int)go.GetComponent<ATKAndDamage>().Level;
								if (go.GetComponent<ObjIndex>().typeID > GameDefines._infiniteID)
								{
									// Attackers whose type id exceeds _infiniteID count three
									// levels higher, so a level 2 attacker of that kind gives
									// ATKLevel 5 and a multiplier of 1 + QiEArr[0] + 5 *
									// QiEArr[1].
									ATKLevel += 3;
								}
							}
						}
					}
					else
					{
						foreach (GameObject go in GameManager.Instance._rightAnimalList)
						{
							if (ATKposID == go.GetComponent<ObjIndex>().posID)
							{
								ATKLevel = (int)go.GetComponent<ATKAndDamage>().Level;
								if (go.GetComponent<ObjIndex>().typeID > GameDefines._infiniteID)
								{
									ATKLevel += 3;
								}
							}
						}
					}

					//计算伤害加成
					float addPercent = 1f + GameDefines.QiEArr[0] + ATKLevel * GameDefines.QiEArr[1];
					damage *= addPercent;
				}
			}
		}

		if(GameConfige._gameType == GameType.FairBattle)
		{
			// Scales every hit in FairBattle, so a hit of 100 becomes about 79.05.
			damage = damage / 1.265f;
		}

		if(damageType == DamageType.流星火雨)
		{
			// This damage type cannot kill. With 30 Hp, a hit of 50 becomes 29 and leaves the
			// piece at 1.
			damage = damage >= Hp ? Hp - 1 : damage;
		}

		if(showDamage)
		{
			// The per-turn display counter is reset whenever the turn number changes.
			if(this.curDisplayDamageTurn != GameManager.Instance.Turns)
			{
				this.curDisplayDamageTurn = GameManager.Instance.Turns;
				this.curDisplayDamage = 0f;
			}
            // The full damage is shown even when CheckLockHp then clamps Hp to 1 instead of
            // subtracting it.
            ShowDamage(damage);

			CheckDisplayState();
		}

		// CheckLockHp either returns true so the damage is subtracted, or sets Hp to 1 itself and
		// returns false.
		if (CheckLockHp(damage))
		{
			Hp -= damage;
		}
		//只统计回合内累计伤害量，疆王机制使用
		if ((GameManager.Instance.Turns % 2 == 0 && this.gameObject.transform.position.x > GameDefines._centerLineX)
			|| (GameManager.Instance.Turns % 2 != 0 && this.gameObject.transform.position.x < GameDefines._centerLineX)
			)
		{
			// On even turns, damage to right-side pieces adds to the turn total, and damage on the
			// wrong side subtracts, so the tally is net. With AI_ATTACK_COE 1 and an attacker
			// level value of 20, laughing is disabled once the total exceeds 60 * 1.2 = 72.
			GameManager.Instance.CurrentTurnSumDamage += damage;
            //计算等级改成计算攻击者等级
            GameObject lastAttacker = GameManager.Instance._lastAttacker;
			float leveValue = 1;
			if (lastAttacker != null)
			{
				// The last attacker has to carry an AnimalATKAndDamage, because its real id and
				// Level feed the threshold.
				leveValue = Util.GetObjLevelValue(GameManager.Instance._lastAttacker.GetComponent<AnimalATKAndDamage>().GetObjRealID(), (int)GameManager.Instance._lastAttacker.GetComponent<AnimalATKAndDamage>().Level);
			}
			if (GameManager.Instance.CurrentTurnSumDamage > 60 * GameConfige.AI_ATTACK_COE * (1 + leveValue * 0.01f))
			{
				GameManager.Instance.CanAnimalsLaugh = false;
			}
		}
		else
		{
			GameManager.Instance.CurrentTurnSumDamage -= damage;
		}

        // isLeft follows the piece's position relative to the center line, not its list
        // membership.
        SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_PlayerGetHurt, new EvnetPlayerGetHurt()
        {
            isLeft= this.gameObject.transform.position.x < GameDefines._centerLineX
        });
        //非死亡状态
        if (Hp > 0)
		{
			//播放受击被动、特效
			OnDamage(damage, damageType);
			// Only reached while the piece survives. The hit hooks, the audio and a camera shake
			// all fire before the bar updates.
			PlayDamageAudio(damageType);
			CameraManager.Instance.ShakeCamera();
			if(showDamage && _hpBar!=null)
			{
				HpBarTimer = 3f;
				_hpBar.GetComponent<UIWidget>().alpha = 1;
				UISprite hpSprite;
				//获取两个图层BarBk是假血，BarFT是真血   记录受击之前的值
				if (_objType == ObjType.Animal)
					hpSprite = _hpBar.GetChild(Mathf.Max(0, _layer - 1)).GetChild(0).GetComponent<UISprite>();
				else
					hpSprite = _hpBar.GetChild(_layer).GetChild(0).GetComponent<UISprite>();
				// Records the fill before overwriting it, which lets UpdateHPBar slide the
				// trailing fill from the old value. For example, with InitialHp 90, a hit leaving
				// 45 sets the fill to 0.5 while the trailing fill starts at the previous 1.0.
				lastDisPlayHpAmount = hpSprite.fillAmount;
				bCheckHpBarFlash = true;
				hpSprite.fillAmount = Hp / InitialHp;

				//练习模式显示数值
				if (!GameConfige._isPVP && GameConfige.stageID == GameDefines.PracticeStageID)
				{
					// The practice number label is refreshed on every displayed hit.
					var child = this.transform.position.x < GameDefines._centerLineX ? _hpBar.Find("FR_MyHP") : _hpBar.Find("FR_EnemyHP");
					child.Find("LB_HP").GetComponent<UILabel>().text = ((int)Mathf.Ceil(Hp)).ToString();
				}
			}
		}
        //死亡状态
        else
		{
			//记录死亡方法
			DeathType = damageType;

			//播放部件击杀性被动
			bool tutoriau_show = false;
			// Children are zeroed directly rather than through TakeDamage, so their own OnDeath
			// and events do not run here. Only children that still had a live animal get bullet
			// time, kill credit, rabbit state and death audio, and only these set tutoriau_show.
			foreach (Transform t in this._ChildrenList)
			{
				if (t == null) continue;

				if (t.GetComponent<AnimalATKAndDamage>() && t.GetComponent<AnimalATKAndDamage>().Hp > 0)
				{
					CameraManager.Instance.GoToBulletTime();
					CameraManager.Instance.SetLookAtPos(GetBodyTrans());
					t.GetComponent<AnimalATKAndDamage>().hasSetLook = true;

					// 动物死亡
					GameManager.Instance.AddCurrentTurnKill(t.GetComponent<AnimalATKAndDamage>());

					// 兔子死亡
					GameManager.Instance._ThisTurnTuZiDeathState = (t.GetComponent<AnimalATKAndDamage>().GetObjTypeID(false) == 10017) ? (GameManager.Instance._leftList.Contains(t.gameObject) ? -1 : 1) : GameManager.Instance._ThisTurnTuZiDeathState;

                    //播放死亡音效
					if (t.GetComponent<AnimalATKAndDamage>().DeathAudioID != 0) {
						SystemBasis<AudioManager>.Instance.play((AudioFile)t.GetComponent<AnimalATKAndDamage>().DeathAudioID, Vector3.zero);
					}
					tutoriau_show = true;
				}
				// Applied to every child, including ones that were already dead.
				t.GetComponent<ATKAndDamage>().Hp = 0;
				t.GetComponent<ATKAndDamage>().DeathType = damageType;
				t.GetComponent<ATKAndDamage>()._directDeath = false;
				t.GetComponent<ATKAndDamage>().ResetAlpha();
			}
			//截屏接口
			if (!GameConfige.isReplay)
			{
				bool hasPlayerWithAI = GameConfige._isPlayWithAI;
				bool IsPlayerInTurnsNow;
				if (hasPlayerWithAI)
				{
					IsPlayerInTurnsNow = GameConfige._isPlayWithAIAtLeft;
				}
				else
				{
					IsPlayerInTurnsNow = GameConfige._isClient;
				}
				if ((IsPlayerInTurnsNow && GameManager.Instance.Turns % 2 == 0) || (!IsPlayerInTurnsNow && GameManager.Instance.Turns % 2 != 0))
				{
                    //受击者是玩家，则截图
                    if (Time.realtimeSinceStartup - last_capture_time > 0.3f) {
						last_capture_time = Time.realtimeSinceStartup;
						StartCoroutine(yieldPicturing());
					}
				}
			}

			//播放解绳加特效
			if (tutoriau_show)
			{
				// The destruction banner and the side counters fire only when a live animal child
				// died with this piece. The side comes from the parent's membership in the left
				// list, so these pieces need a parent.
				if (this._objType == ObjType.Knot)
				{
					SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_PlayBattleEvent, new EventPlayBattleEvent()
					{
						content = Util.GetLanguageStr(313),
						iconName = "destory_knot"
					});
					//添加动物死亡数量记录
					Dictionary<ObjType, int> removeEventDic = GameManager.Instance.rightBattleEventCountsDic;
					ObjType ot = ObjType.Knot;
					if (GameManager.Instance._leftList.Contains(this.transform.parent.gameObject))
					{
						removeEventDic = GameManager.Instance.leftBattleEventCountsDic;
					}
					if (removeEventDic.ContainsKey(ot))
					{
						removeEventDic[ot] += 1;
					}
					else
					{
						removeEventDic.Add(ot, 1);
					}
				}
				else if (this._objType == ObjType.Rope)
				{
					SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_PlayBattleEvent, new EventPlayBattleEvent()
					{
					    content = Util.GetLanguageStr(314),
					    iconName = "destory_rope"
					});
					//添加动物死亡数量记录
					Dictionary<ObjType, int> removeEventDic = GameManager.Instance.rightBattleEventCountsDic;
					ObjType ot = ObjType.Rope;
					if (GameManager.Instance._leftList.Contains(this.transform.parent.gameObject))
					{
						removeEventDic = GameManager.Instance.leftBattleEventCountsDic;
					}
					if (removeEventDic.ContainsKey(ot))
					{
						removeEventDic[ot] += 1;
					}
					else
					{
						removeEventDic.Add(ot, 1);
					}
				}
				else if (this._objType == ObjType.Board)
				{
					// A board destroyed without shown damage is reported with the knot banner and
					// counted under ObjType.Knot.
					if(showDamage)
					{
						SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_PlayBattleEvent, new EventPlayBattleEvent()
						{
							content = Util.GetLanguageStr(315),
							iconName = "destory_branch"
						});
						//添加动物死亡数量记录
						Dictionary<ObjType, int> removeEventDic = GameManager.Instance.rightBattleEventCountsDic;
						ObjType ot = ObjType.Board;
						if (GameManager.Instance._leftList.Contains(this.transform.parent.gameObject))
						{
							removeEventDic = GameManager.Instance.leftBattleEventCountsDic;
						}
						if (removeEventDic.ContainsKey(ot))
						{
							removeEventDic[ot] += 1;
						}
						else
						{
							removeEventDic.Add(ot, 1);
						}
					}
					else
					{
						SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_PlayBattleEvent, new EventPlayBattleEvent()
						{
							content = Util.GetLanguageStr(313),
							iconName = "destory_knot"
						});
						//添加动物死亡数量记录
						Dictionary<ObjType, int> removeEventDic = GameManager.Instance.rightBattleEventCountsDic;
						ObjType ot = ObjType.Knot;
						if (GameManager.Instance._leftList.Contains(this.transform.parent.gameObject))
						{
							removeEventDic = GameManager.Instance.leftBattleEventCountsDic;
						}
						if (removeEventDic.ContainsKey(ot))
						{
							removeEventDic[ot] += 1;
						}
						else
						{
							removeEventDic.Add(ot, 1);
						}
					}
				}
			}


			//死亡动物设置为子弹时间以及播放死亡音效
			if (_objType == ObjType.Animal)
			{
				// An animal that dies itself gets the same camera, kill, rabbit and audio handling
				// that living animal children get above.
				CameraManager.Instance.GoToBulletTime();
				CameraManager.Instance.SetLookAtPos(GetBodyTrans());
				GetComponent<AnimalATKAndDamage>().hasSetLook = true;

				// 动物死亡
				GameManager.Instance.AddCurrentTurnKill(GetComponent<AnimalATKAndDamage>());

				// 兔子死亡
				GameManager.Instance._ThisTurnTuZiDeathState = (GetComponent<AnimalATKAndDamage>().GetObjTypeID(false) == 10017) ? (GameManager.Instance._leftList.Contains(gameObject) ? -1 : 1) : GameManager.Instance._ThisTurnTuZiDeathState;

                //播放死亡音效
                if (GetComponent<AnimalATKAndDamage>().DeathAudioID != 0) {

					SystemBasis<AudioManager>.Instance.play((AudioFile)GetComponent<AnimalATKAndDamage>().DeathAudioID, Vector3.zero);
				}
			}
			//播放死亡被动，变换Layer
			OnDeath(damageType);
			PlayDamageAudio(damageType);
		}
	}
	/// <summary>
	/// True if this piece is a live animal or if any registered child is a live animal.
	/// </summary>
	public bool HasAnimal()
	{
		if (_objType == ObjType.Animal && Hp > 0)
			return true;
		foreach (Transform t in _ChildrenList)
		{
			if (t != null && t.GetComponent<AnimalATKAndDamage>() && t.GetComponent<AnimalATKAndDamage>().Hp > 0)
				return true;
		}
		return false;
	}

	public Transform GetBodyTrans()
	{
		// The result is cached after the first lookup. An animal without a monkeyBody child, or a
		// rope without mid, gets null and is looked up again on the next call. Boards fall back to
		// their own transform.
		if (tBodyTrans == null)
		{
			if (this.GetComponent<AnimalATKAndDamage>())
			{
				tBodyTrans = this.transform.Find("monkeyBody");
			}
			else if (this.GetComponent<StringATKAndDamage>())
			{
				tBodyTrans = this.transform.Find("mid");
			}
			else if (this.GetComponent<BoardATKAndDamage>())
			{
				tBodyTrans = this.transform.Find("Target");
				if (tBodyTrans == null)
					tBodyTrans = this.transform;
			}
			else
			{
				tBodyTrans = this.transform;
			}
		}
		return tBodyTrans;
	}
	Transform tBodyTrans;

	/// <summary>
	/// 显示伤害数字
	/// </summary>
	/// <param name="damage">Damage.</param>
	private void ShowDamage(float damage)
	{

		// Damage numbers are not shown in PVP replays.
		if (GameConfige._isPVP && GameConfige.isReplay)	// PVP下观看录像不显示伤害飘字
		{
			return;
		}

		Transform t = GetBodyTrans();
		// Floors the value and shows at least 1, so 0.4 shows 1 and 12.7 shows 12.
		FloatDamage.Spawn((int)Mathf.Max(1, Mathf.Floor(damage)), EFloatDamageType.normal, Vector3.zero, 0f, 100f, t);
	}

	public virtual void PlayDamageAudio(DamageType type)
	{
	}

	public virtual float CheckHp()
	{
		float hp = 0;
		float coe = 1f;
		float level = 0;

		// In balloon modes, right-layer pieces keep their serialized Hp unscaled.
		if (GameConfige._gameType == GameType.Stage_balloon || GameConfige._gameType== GameType.Stage_New_Balloon) {
			if (this.gameObject.layer == LayerMask.NameToLayer(Layers._right)) {
				return Hp;
			}
		}
		// Tree stages scale the right side and the left side by separate table coefficients. In
		// PVP against AI, the check below overrides them.
		if (GameConfige._gameType == GameType.Stage_tree && this.gameObject.layer == LayerMask.NameToLayer(Layers._right))
		{
			coe = TableStage_tree.Instance.GetData(GameConfige.analysisStageID).stage_hp_coe;
		}
		if (GameConfige._gameType == GameType.Stage_tree && this.gameObject.layer == LayerMask.NameToLayer(Layers._left))
		{
			coe = TableStage_tree.Instance.GetData(GameConfige.analysisStageID).player_hp_coe;
		}
		//PVP AI系数
		if (GameConfige._isPVP)
		{
			if (GameConfige._isPlayWithAI)
			{
				// The side that matches _isPlayWithAIAtLeft keeps 1, and the other side gets
				// AI_ATTACK_COE.
				if ((GameConfige._isPlayWithAIAtLeft && this.gameObject.layer == LayerMask.NameToLayer(Layers._left)) || (!GameConfige._isPlayWithAIAtLeft && this.gameObject.layer == LayerMask.NameToLayer(Layers._right)))
				{
					coe = 1;
				}
				else
				{
					coe = GameConfige.AI_ATTACK_COE;
				}
			}
		}
		//计算血量
		if(GetComponent<AnimalATKAndDamage>()) {
			int realID = GetObjRealID();
			level = Util.GetObjLevelValue(realID,Level);
			// For type id 10017, the level value for level 1 replaces the real level.
			if (realID % 10000 + 10000 == 10017)//兔子血量爆表问题特修正
			{
				level = Util.GetObjLevelValue(realID, 1);
			}
			// Animals scale their serialized Hp. For example, 90 * 1 * (1 + 15 * 0.01) = 103.5.
			hp = Hp * coe * (1 + level * 0.01f);
		} else if (GetComponent<BoardATKAndDamage>()) {
			level = Util.GetObjLevelValue(GetObjRealID(), Level,false);//配置表参数为字符串
			// Boards, ropes and knots ignore the Hp field and start from the base Hp in their
			// TableBoards row. A piece with none of these components gets 0.
			hp = TableBoards.Instance.GetData(GetObjTypeID()).board_base_hp * coe * (1 + level * 0.01f);
		} else if (GetComponent<StringATKAndDamage>()) {
			level = Util.GetObjLevelValue(GetObjRealID(), Level,false);//配置表参数为字符串
			hp = TableBoards.Instance.GetData(GetObjTypeID()).rope_base_hp * coe * (1 + level * 0.01f);
		} else if (GetComponent<knotATKAndDamage>()) {
			level = Util.GetObjLevelValue(GetObjRealID(), Level,false);
			hp = TableBoards.Instance.GetData(GetObjTypeID()).knot_base_hp * coe * (1 + level * 0.01f);
		}
		return hp;
	}

	/// <summary>
	/// 动物和板、绳、结都可能触发的死亡效果
	/// </summary>
	/// <param name="damageType"></param>
	public virtual void OnDeath(DamageType damageType)
	{
		// Every transform in the hierarchy, this one included, moves to the death layer unless it
		// is on the cannotSee layer.
		foreach (Transform trans in this.GetComponentsInChildren<Transform>())
        {
            if (trans.gameObject.layer != LayerMask.NameToLayer(Layers._cannotSee))
                trans.gameObject.layer = LayerMask.NameToLayer(Layers._death);
        }
		GameManager.Instance.CanAnimalsLaugh = false;
	}

	/// <summary>
	/// 播放受击状态
	/// </summary>
	/// <param name="damage"></param>
	/// <param name="damagetype"></param>
	public virtual void OnDamage(float damage, DamageType damagetype)
	{
		// Any surviving hit wakes the piece by ending its 睡眠 entries.
		CancelBuff(BuffType.睡眠);
	}

	public virtual void CheckDisplayState()
	{
	}

	public void AddChild(Transform mon)
	{
		// Duplicates are not checked, so registering the same child twice affects it twice in each
		// loop.
		_ChildrenList.Add(mon);
	}

	#region BUFF
	public System.Collections.Generic.List<ContinueDamageInfo> GetContinueDamageInfoList()
	{
		return _continueDamageList;
	}
	public void AddContinueDamage(ContinueDamageInfo info, bool canLaugh= true)
	{
		// Passing canLaugh false also switches off CanAnimalsLaugh for the turn.
		_continueDamageList.Add(info);
		if(!canLaugh)
		{
			GameManager.Instance.CanAnimalsLaugh = false;
		}
	}
	//加血接口
	public void RecoverHp(CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat count)
	{
		// A dead piece cannot be healed.
		if (Hp <= 0)
		{
			return;
		}
		// Healing is capped at InitialHp. With InitialHp 100 and Hp 90, healing 25 gives 100 and
		// shows a heal of 10.
		CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat RealRecover = Hp + count > InitialHp ? InitialHp : Hp + count;
		if (RealRecover - Hp != 0)
		{
			// The float text is truncated to an int.
			FloatDamage.Spawn((int)(RealRecover - Hp), EFloatDamageType.recover, Vector3.zero, 0f, 50f, this.transform);
		}
		Hp = RealRecover;
	}
	//回合结束加血与Buff系统按照同一顺序加血
	public void RecoverHpWhenTurnsOver(bool getRecoverProp)
	{
        float recover = 0f;

        // The recovery prop clears debuffs and heals 25% of max Hp on top of any stored per-turn
        // heal. For example, InitialHp 120 plus a stored 10 gives 40, still capped by RecoverHp.
        if (getRecoverProp)
        {
            CheckCancelAllDeBuff();
            recover = InitialHp * 0.25f;

            if (recover > 0)
            {
                SystemBasis<ParticleManager>.Instance.CreateParticleEffect(GetBodyTrans(), 125);
            }
        }
        else
        {
            if (currentTurnRecover > 0)
            {
                SystemBasis<ParticleManager>.Instance.CreateParticleEffect(GetBodyTrans(), 132);
            }
        }

        recover += currentTurnRecover;
		RecoverHp(recover);
        // The stored heal is cleared even when RecoverHp returned early on a dead piece.
        currentTurnRecover = 0;
    }
    public IEnumerator DelayRecoverHP_LieHuoNiao()
    {
        //播放龙宝宝放射的特效
        SystemBasis<ParticleManager>.Instance.CreateParticleEffect(GetBodyTrans(), 999);
        //播放每回合开始音效
        SystemBasis<AudioManager>.Instance.play(AudioFile.leg01, Vector3.zero);
        // The effects start first, and the debuff clearing and fixed heal of 45 follow half a
        // second later.
        yield return new WaitForSeconds(0.5f);
        //取消所有DeBuff
        float recover = 45;
        CheckCancelAllDeBuff();
        RecoverHp(recover);
        //播放每回合开始特效
        SystemBasis<ParticleManager>.Instance.CreateParticleEffect(GetBodyTrans(), 142);
        //播放每回合加血特效
        SystemBasis<ParticleManager>.Instance.CreateParticleEffect(GetBodyTrans(), 132);
        SystemBasis<AudioManager>.Instance.play(AudioFile.Potato_Rotate, Vector3.zero);
    }

    public void ShowSaiyanEffect(int id)
    {
        if (cureffect_id_saiyan > 0)
        {
            SystemBasis<ParticleManager>.Instance.EndParticleEffect(cureffect_id_saiyan);
        }
        // The object is stored so SetAlpha can hide it or replay it.
        cureffect_id_saiyan = SystemBasis<ParticleManager>.Instance.CreateParticleEffect(GetBodyTrans(), id, true, true, false);
        saiyan_effect_obj = SystemBasis<ParticleManager>.Instance.GetParticleByID(cureffect_id_saiyan);
    }

    /// <summary>
    /// Applies the visual for a buff type given as a raw number. Types 3, 11 and 15 first check
    /// that their marker or particle does not already exist. Types 4, 10, 1, 5, 6 and 7 simply
    /// reapply on each call. Other numbers do nothing.
    /// </summary>
    private void CheckEff(int buffType)
    {
        //大嘴花Buff
        if (buffType == 3)
        {
            // No flag is spawned when one already exists on this piece or when either of the
            // parent's wood animation flags exists.
            if (!transform.Find("ZhanglangFlag") && !transform.parent.Find("woodR/ZhanglangAnimationFlag") && !transform.parent.Find("woodL/ZhanglangAnimationFlag"))
            {
                GameObject go = Instantiate(Resources.Load("Prefabs/Weapons/ZhanglangFlag"), transform.position, Quaternion.identity) as GameObject;
                go.transform.SetParent(this.transform);
                go.name = "ZhanglangFlag";
            }
        }
        else if (buffType == 4)
        {
            foreach (SpriteRenderer sr in this.GetComponentsInChildren<SpriteRenderer>())
            {
                sr.color = Util.BananaAttackColor;
                if (this.GetComponent<AnimalATKAndDamage>() && this.GetComponent<AnimalATKAndDamage>()._face != null)
                {
                    this.GetComponent<AnimalATKAndDamage>()._face.TurnToColor(Util.BananaAttackColor);
                }
            }
        }
        else if (buffType == 10)
        {
            foreach (SpriteRenderer sr in this.GetComponentsInChildren<SpriteRenderer>())
            {
                sr.color = Util.BananaAttackColor;
                if (this.GetComponent<AnimalATKAndDamage>() && this.GetComponent<AnimalATKAndDamage>()._face != null)
                {
                    this.GetComponent<AnimalATKAndDamage>()._face.TurnToColor(Util.BananaAttackColor);
                }
            }
        }
        else if (buffType == 1)
        {
            // Shrinks the piece and its face to 0.65 of normal scale.
            transform.localScale = Vector3.one * 0.65f;
            if (this.GetComponent<AnimalATKAndDamage>() && this.GetComponent<AnimalATKAndDamage>()._face != null)
            {
                this.GetComponent<AnimalATKAndDamage>()._face.ChangeScale(Vector3.one * 0.65f);
            }
        }
        //冰冻DeBuff
        else if (buffType == 5)
        {
            if (this.GetComponent<AnimalATKAndDamage>()._face != null)
            {
                this.GetComponent<AnimalATKAndDamage>()._face.SetFrozen(true);
            }
        }
        //睡眠Debuff
        else if (buffType == 11)
        {
            if (this.GetComponent<AnimalATKAndDamage>()._face != null)
            {
                this.GetComponent<AnimalATKAndDamage>()._face.SetSleep(true);
            }
            // A sleep particle is created only when none is recorded. CheckCancelBuff ends it and
            // writes 0 back.
            if (this.GetComponent<AnimalATKAndDamage>().SleepParticleID == 0)
            {
                int Id = SystemBasis<ParticleManager>.Instance.CreateParticleEffect(GetBodyTrans(), 174, true, true);
                this.GetComponent<AnimalATKAndDamage>().SleepParticleID = Id;
            }
        }
        //防反Buff
        else if (buffType == 6 || buffType == 7)
        {
            if (this.GetComponent<AnimalATKAndDamage>()._face != null)
            {
                // Types 6 and 7 both raise the defence visual, and the second argument is true
                // only for type 7.
                this.GetComponent<AnimalATKAndDamage>()._face.SetDefence(true, buffType == 7);
            }
        }
        else if (buffType == 15)
        {
            if (longBaoBaoFireID == 0)
            {
                // The effect is created once and kept until the 龙宝宝武器 buff is cancelled.
                longBaoBaoFireID = SystemBasis<ParticleManager>.Instance.CreateParticleEffect(GetBodyTrans(), 196, true, true, false);
            }
        }
    }
    public void CheckContinueDamage()
    {
        // Spent entries are pruned first, so anything zeroed since the last tick disappears before
        // this tick.
        _continueDamageList.RemoveAll((ContinueDamageInfo obj) => {
            return obj._damageCounts <= 0;
        });
        for (int i = 0; i < _continueDamageList.Count; i++)
        {
            // Visuals are reapplied every tick for every remaining entry with a positive type.
            if (_continueDamageList[i]._buffType > 0)
            {
                CheckEff(_continueDamageList[i]._buffType);
            }
            //大嘴花和香蕉类Buff不需要再次扣血了
            if (_continueDamageList[i]._firstIn && _continueDamageList[i]._buffType != 15)
                _continueDamageList[i]._firstIn = false;
            else if (_continueDamageList[i]._damageCounts > 0)
            {
                //计算扣血
                _continueDamageList[i]._damageCounts--;
                //记录大嘴花和香蕉扣血量
                if (_continueDamageList[i]._buffType == 3 || _continueDamageList[i]._buffType == 4 || _continueDamageList[i]._buffType == 10 || _continueDamageList[i]._buffType == 15)
                {
                    //一回合结束后回合开始
                    CameraManager.Instance.AddLookAtList(transform);
                    // Damage from types 3, 4, 10 and 15 is summed here and only applied later by
                    // CheckWhenCameraLookAt. If several types are active, continueDamageType keeps
                    // only the last one, so the whole sum is reported under that type.
                    continueDamage += (float)_continueDamageList[i]._damage;
                    continueDamageType = _continueDamageList[i]._buffType;
                }
                //检查Buff消除影响
                if (_continueDamageList[i]._damageCounts == 0)
                {
                    //回合开始
                    CameraManager.Instance.AddLookAtList(transform);
                    // When a knot entry runs out, the knot's DaZuiHuaLevel drops by one and the
                    // texture strength follows it.
                    if (this.GetComponent<knotATKAndDamage>())
                    {
                        this.GetComponent<knotATKAndDamage>().DaZuiHuaLevel--;
                        if (transform.GetComponentInChildren<DazuihuaChangeTexture>())
                        {
                            transform.GetComponentInChildren<DazuihuaChangeTexture>().ChangeStrength(this.GetComponent<knotATKAndDamage>().DaZuiHuaLevel);
                        }
                    }
                }
            }
        }
    }
    //当镜头拍到后执行扣除Buff血量接口
    private float continueDamage = 0;
    private int continueDamageType = 0;
    /// <summary>
    /// Must run after CheckContinueDamage, because it applies the damage that method summed. The
    /// buff type is converted to its BuffType name and parsed as a DamageType, so that name must
    /// also exist in DamageType or Enum.Parse throws.
    /// </summary>
    public void CheckWhenCameraLookAt()
    {
        //扣血
        if (continueDamage != 0)
        {
            TakeDamage(continueDamage, (DamageType)System.Enum.Parse(typeof(DamageType), ((BuffType)continueDamageType).ToString()));
        }
        //在取消更新触发盯住化的DeBuff之前，不能让DeBuff自行更新
        for (int i = 0; i < _continueDamageList.Count; i++)
        {
            // Entries that reached 0 get their visuals rechecked before being pruned below.
            if (_continueDamageList[i]._damageCounts == 0)
            {
                CheckCancelBuff((BuffType)_continueDamageList[i]._buffType);

                //检查是否有盯住化的DeBuff，并取消，同时播放喵喵消除特效
                if (_continueDamageList[i]._buffType == 7)
                {
                    //对方的可盯住化反射Buff,由Player盯住，就是喵喵自己OUT了
                    //动物不属于玩家，我触发Buff所以是动物被消除
                    if (!GameManager.Instance._rightAnimalList.Contains(this.gameObject))
                    {
                        // The particle for an expired type-7 entry depends on whether this animal
                        // is in the right animal list and whether its real id is below
                        // _infiniteID.
                        if (GetObjRealID() < GameDefines._infiniteID)
                        {
                            SystemBasis<ParticleManager>.Instance.CreateParticleEffect(GetBodyTrans(), 157);
                        }
                        else
                        {
                            SystemBasis<ParticleManager>.Instance.CreateParticleEffect(GetBodyTrans(), 168);
                        }
                    }
                    else
                    {
                        if (GetObjRealID() < GameDefines._infiniteID)
                        {
                            SystemBasis<ParticleManager>.Instance.CreateParticleEffect(GetBodyTrans(), 158);
                        }
                        else
                        {
                            SystemBasis<ParticleManager>.Instance.CreateParticleEffect(GetBodyTrans(), 169);
                        }
                    }
                }
            }
        }

        //清空盯住化Buff
        _continueDamageList.RemoveAll((ContinueDamageInfo obj) => {
            return obj._damageCounts <= 0;
        });

        // Only the summed damage is reset. continueDamageType keeps its last value until the next
        // tick overwrites it.
        continueDamage = 0;
    }
    /// <summary>
    /// Every entry of the given type is zeroed and has its visual rechecked. The entries stay in
    /// the list until the next prune.
    /// </summary>
    private void CancelBuff(BuffType item)
    {
        //如果是会链接到Buff消除函数的，在这里绝对不能链接Buff消除函数，否则会导致，数据先于表现抹去

        //设置Buff剩余次数为0，这时候HP不会繁盛变化，因为次数为盯住化触发变化紧张的提示
        for (int i = 0; i < _continueDamageList.Count; i++)
        {
            if (_continueDamageList[i]._buffType == (int)item)
            {
                _continueDamageList[i]._damageCounts = 0;
                _continueDamageList[i]._firstIn = false;
                CheckCancelBuff((BuffType)_continueDamageList[i]._buffType);
            }
        }


    }
    /// <summary>
    /// For each handled type, the visual is undone only when no entry of that type, or of its
    /// group, still has ticks left. Otherwise the effect is reapplied through CheckEff, which
    /// branches on raw numbers, so reapplying shows something only when the enum value equals one
    /// of those numbers. Unhandled types do nothing.
    /// </summary>
    public void CheckCancelBuff(BuffType item)
    {
        //如果大嘴花clearCounts为0,撒花
        if (item == BuffType.大嘴花)
        {
            bool hasZhanglang = false;
            foreach (var x in _continueDamageList)
            {
                if (x._buffType == (int)BuffType.大嘴花 && x._damageCounts !=0)
                {
                    hasZhanglang = true;
                    break;
                }
            }
            //按道理Buff计数归0后，这个帧，Buff Effect并没消失，延迟处理
            if (!hasZhanglang)
            {
                // Removal of the flag is delayed by 0.8 seconds. The callback checks this == null
                // because Unity's overloaded equality reports a destroyed component as null.
                SystemBasis<TimeEventManager>.Instance.InitTimeEvent(TimeEventType.Self_Increase, 0.8f, (TimedEvent pa) =>
                {
                    if (this == null || this.gameObject == null)
                        return;
                    if (transform.Find("ZhanglangFlag"))
                    {
                        Destroy(transform.Find("ZhanglangFlag").gameObject);
                    }
                }).Start();
            }
            else
            {
                CheckEff((int)BuffType.大嘴花);
            }
        }
        //清除香蕉类Buff,变回去
        else if (item == BuffType.香蕉)
        {
            // 毒蛇武器, 香蕉 and 睡眠 share the same tint, so the white colour returns only after all
            // three have run out.
            bool hasAOE = false;
            foreach (var x in _continueDamageList)
            {
                if ((x._buffType == (int)BuffType.毒蛇武器 || x._buffType == (int)BuffType.香蕉 || x._buffType == (int)BuffType.睡眠) && x._damageCounts != 0)
                {
                    hasAOE = true;
                    break;
                }
            }
            if (!hasAOE)
            {
                SystemBasis<TimeEventManager>.Instance.InitTimeEvent(TimeEventType.Self_Increase, 0.8f, (TimedEvent pa) =>
                {
                    if (this == null || !GetComponentInChildren<SpriteRenderer>())
                        return;
                    foreach (SpriteRenderer sr in this.GetComponentsInChildren<SpriteRenderer>())
                    {
                        sr.color = Color.white;
                        if (this.GetComponent<AnimalATKAndDamage>() && this.GetComponent<AnimalATKAndDamage>()._face != null)
                        {
                            this.GetComponent<AnimalATKAndDamage>()._face.TurnToColor(Color.white);
                        }
                    }
                }).Start();
            }
            else
            {
                CheckEff((int)BuffType.香蕉);
            }
        }
        else if (item == BuffType.毒蛇武器)
        {
            bool hasAOE = false;
            foreach (var x in _continueDamageList)
            {
                if ((x._buffType == (int)BuffType.毒蛇武器 || x._buffType == (int)BuffType.香蕉 || x._buffType == (int)BuffType.睡眠) && x._damageCounts != 0)
                {
                    hasAOE = true;
                    break;
                }
            }
            if (!hasAOE)
            {
                SystemBasis<TimeEventManager>.Instance.InitTimeEvent(TimeEventType.Self_Increase, 0.8f, (TimedEvent pa) =>
                {
                    if (this == null || !GetComponentInChildren<SpriteRenderer>())
                        return;
                    foreach (SpriteRenderer sr in this.GetComponentsInChildren<SpriteRenderer>())
                    {
                        sr.color = Color.white;
                        if (this.GetComponent<AnimalATKAndDamage>() && this.GetComponent<AnimalATKAndDamage>()._face != null)
                        {
                            this.GetComponent<AnimalATKAndDamage>()._face.TurnToColor(Color.white);
                        }
                    }
                }).Start();
            }
            else
            {
                CheckEff((int)BuffType.毒蛇武器);
            }
        }
        else if (item == BuffType.缩小)
        {
            bool hasDebuff = false;
            foreach (var x in _continueDamageList)
            {
                if (x._buffType == (int)BuffType.缩小 && x._damageCounts != 0)
                {
                    hasDebuff = true;
                    break;
                }
            }
            if (!hasDebuff)
            {
                // Scale goes back to one on the piece, and the face scale is reset to match.
                Vector3 v3 = Vector3.one;
                if (transform.position.x > GameDefines._centerLineX)
                {
                    v3.x = 1;
                }
                transform.localScale = v3;
                if (this.GetComponent<AnimalATKAndDamage>() && this.GetComponent<AnimalATKAndDamage>()._face != null)
                {
                    this.GetComponent<AnimalATKAndDamage>()._face.ChangeScale(Vector3.one);
                }
            }
            else
            {
                CheckEff((int)BuffType.缩小);
            }
        }
        //冰冻状态取消
        else if (item == BuffType.冰块)
        {
            bool hasIce = false;
            foreach (var x in _continueDamageList)
            {
                if (x._buffType == (int)BuffType.冰块 && x._damageCounts != 0)
                {
                    hasIce = true;
                    break;
                }
            }
            if (!hasIce)
            {
                if (this.GetComponent<AnimalATKAndDamage>() && this.GetComponent<AnimalATKAndDamage>()._face != null)
                {
                    this.GetComponent<AnimalATKAndDamage>()._face.SetFrozen(false);
                }
            }
            else
            {
                CheckEff((int)BuffType.冰块);
            }
        }
        //睡眠状态取消
        else if (item == BuffType.睡眠)
        {
            bool hasSleep = false;
            foreach (var x in _continueDamageList)
            {
                if (x._buffType == (int)BuffType.睡眠 && x._damageCounts != 0)
                {
                    hasSleep = true;
                    break;
                }
            }
            if (!hasSleep)
            {
                if (this.GetComponent<AnimalATKAndDamage>() && this.GetComponent<AnimalATKAndDamage>()._face != null)
                {
                    this.GetComponent<AnimalATKAndDamage>()._face.SetSleep(false);
                }
                // Ends the sleep particle and writes 0 back, so a later sleep can create a fresh
                // particle.
                if (this.GetComponent<AnimalATKAndDamage>().SleepParticleID != 0)
                {
                    SystemBasis<ParticleManager>.Instance.EndParticleEffect(this.GetComponent<AnimalATKAndDamage>().SleepParticleID);
                }
                this.GetComponent<AnimalATKAndDamage>().SleepParticleID = 0;
            }
            else
            {
                CheckEff((int)BuffType.睡眠);
            }
        }
        else if (item == BuffType.反弹)
        {
            bool hasBuff = false;
            foreach (var x in _continueDamageList)
            {
                if (x._buffType == (int)BuffType.反弹 && x._damageCounts != 0)
                {
                    hasBuff = true;
                    break;
                }
            }
            if (!hasBuff)
            {
                if (this.GetComponent<AnimalATKAndDamage>() && this.GetComponent<AnimalATKAndDamage>()._face != null)
                {
                    this.GetComponent<AnimalATKAndDamage>()._face.SetDefence(false, false);
                }
            }
            else
            {
                CheckEff((int)BuffType.反弹);
            }
        }
        else if (item == BuffType.乌龟反弹)
        {
            bool hasBuff = false;
            foreach (var x in _continueDamageList)
            {
                if (x._buffType == (int)BuffType.乌龟反弹 && x._damageCounts != 0)
                {
                    hasBuff = true;
                    break;
                }
            }
            //如果是不可反射的Buff，取消时会吧自己在盯住化之前受到的Buff状态也清理掉，如果是真正的取消Buff则播放盯住化特效
            if (!hasBuff)
            {
                if (this.GetComponent<AnimalATKAndDamage>() && this.GetComponent<AnimalATKAndDamage>()._face != null)
                {
                    this.GetComponent<AnimalATKAndDamage>()._face.SetDefence(false, true);
                }
            }
            else
            {
                CheckEff((int)BuffType.乌龟反弹);
            }
        }
        //清除龙宝宝Buff
        else if (item == BuffType.龙宝宝武器)
        {
            bool hasBuff = false;
            foreach (var x in _continueDamageList)
            {
                if (x._buffType == (int)BuffType.龙宝宝武器 && x._damageCounts != 0)
                {
                    hasBuff = true;
                    break;
                }
            }
            if (!hasBuff)
            {
                // Ends the fire effect and resets its id, so a later 龙宝宝武器 buff can create it
                // again.
                if (longBaoBaoFireID != 0)
                {
                    SystemBasis<ParticleManager>.Instance.EndParticleEffect(longBaoBaoFireID);
                    longBaoBaoFireID = 0;
                }
            }
            else
            {
                CheckEff((int)BuffType.龙宝宝武器);
            }
        }
        //疯狗Debuff和小贝Debuff不能被清除
    }
    public void CheckCancelAllDeBuff()
	{
		//刷新所有DeBuff的状态
		for (int i = 0; i < _continueDamageList.Count; i++)
		{
			//疯狗Debuff,小贝Debuff和定身状态,小惠Debuff和变小状态，取消香蕉Debuff,定身id1008，疯狗id1025，小恵id1024，小贝id1022
			//龙宝宝的Buff是随镜头扣除的DeBuff,镜头拍到Buff消失，放在与镜头接触的函数里
			if (_continueDamageList[i]._buffType != 6 && _continueDamageList[i]._buffType != 7 && _continueDamageList[i]._buffType != 8 && _continueDamageList[i]._buffType != 9 && _continueDamageList[i]._buffType != 3 && _continueDamageList[i]._buffType != 15)
			{
				// Every entry with another type is zeroed and rechecked. The exempt entries keep
				// ticking, and the zeroed ones wait for the next prune.
				_continueDamageList[i]._damageCounts = 0;
				_continueDamageList[i]._firstIn = false;
				CheckCancelBuff((BuffType)_continueDamageList[i]._buffType);
			}
		}
	}
	/// <summary>
	/// Sets the target that AlphaUpdate fades toward over one second. A non-prop call does nothing
	/// while the target is already 0, and it raises a target of 0 to 0.01 so the piece never fully
	/// vanishes. The saiyan effect reacts only to targets of exactly 0 or exactly 1.
	/// </summary>
	public void SetAlpha(float toBeAlpha, bool isProp = true)
	{
		if (isProp == false)
		{
			if (needToBeAlpha == 0)
				return;
			if (toBeAlpha <= 0f) toBeAlpha = 0.01f;
		}

		needToBeAlpha = toBeAlpha;
		if (saiyan_effect_obj != null && toBeAlpha == 0)
		{
			saiyan_effect_obj.SetActive(false);
		}
		else if (saiyan_effect_obj != null && toBeAlpha == 1)
		{
			saiyan_effect_obj.SetActive(true);
			saiyan_effect_obj.GetComponentInChildren<ParticleSystem>().Play(true);
		}
	}
	#endregion

	/// <summary>
	/// Snaps renderers to opaque at once but leaves needToBeAlpha unchanged. If the target is below
	/// 1, AlphaUpdate fades the piece back toward it.
	/// </summary>
	public void ResetAlpha()
	{
		if (_objType == ObjType.Animal)
		{
			if (this.GetComponent<AnimalATKAndDamage>()._face != null)
			{
				this.GetComponent<AnimalATKAndDamage>()._face.SetAlpha(1);
			}
		}
		else if (_objType == ObjType.Board)
		{
			foreach (MeshRenderer sr in this.GetComponentsInChildren<MeshRenderer>(true))
			{
				sr.material.color = new Color32(255, 255, 255, 255);
			}
		}
		else if (_objType == ObjType.Knot)
		{
			foreach (SpriteRenderer sr in this.GetComponentsInChildren<SpriteRenderer>(true))
			{
				sr.material.color = new Color32(255, 255, 255, 255);
			}
		}
		else if (_objType == ObjType.Rope)
		{
			foreach (SkinnedMeshRenderer mr in this.GetComponentsInChildren<SkinnedMeshRenderer>(true))
			{
				mr.material.SetColor("_Color", new Color(1, 1, 1, 1));
			}
		}
	}

	//数据接口
	//获取真实ID数据接口
	public virtual int GetObjRealID()
	{
		// The type id is cached on first success. Without ObjIndex the method returns 0 without
		// caching, so the lookup repeats on later calls.
		if (realID == 0)
		{
			if (GetComponent<ObjIndex>())
			{
				realID = GetComponent<ObjIndex>().typeID;
			}
			else
			{
				return 0;
			}
		}
		return realID;
	}

	//获取伪ID数据接口
	public virtual int GetObjTypeID(bool ignoreLongMao = true)
	{
		// Keeps the last four digits and adds 10000, so a real id of 35012 maps to 15012. The
		// parameter is unused in this version.
		return GetObjRealID() % 10000 + 10000;
	}

	/// <summary>
	/// 检查无法受到伤害接口
	/// </summary>
	private bool CheckLockHp(float damage)
	{
		//如果检查到是第一场新手模式，则不管伤害，无法下降到1以下
		if (GameConfige._stageType == StageType.Tutorial && !GameConfige._isPVP)
		{
			// On tutorial stages, listed ATKIDs cannot drop below 1. With Hp 20, a hit of 25
			// leaves Hp at 1, and false tells TakeDamage not to subtract.
			DataTutotialStageTabel tableData = TableTutotialStage.Instance.GetData(GameConfige.stageID);
			if (tableData.invincible_pos_id.Contains(this.ATKID) && (Hp - damage) <= 0)
			{
				Hp = 1;
				return false;
			}
		}
        
		foreach (Transform t in this._ChildrenList)
		{
			// Every live _ChildrenList entry must carry an ATKAndDamage. Destroyed children are
			// skipped, as in TakeDamage's death loop.
			if (t == null) continue;
			if(t.GetComponent<ATKAndDamage>().Hp>0)
			{
				// A live child with the 修理 buff holds this piece at 1 Hp against a lethal hit.
				if(GameManager.Instance.IsObjGetBuff(t.gameObject, BuffType.修理))
				{
					if ((Hp - damage) <= 0)
					{
						Hp = 1;
						return false;
					}
				}
			}
		}

		//与AI对战的前几场PVP中，新手关配置的位置无法被即死
		if (GameConfige._isPVP && !GameConfige.isReplay && GameConfige._isPlayWithAI)
		{
			int battleTimes = PlayerData.Instance.SumBattleTimesFromBeginning;
			// During the first 6 battles against AI, the invincible list of tutorial stage 101
			// applies.
			if (battleTimes < 6)
			{
				DataTutotialStageTabel tableData = TableTutotialStage.Instance.GetData(101);
				if (tableData.invincible_pos_id.Contains(this.ATKID) && (Hp - damage) <= 0)
				{
					Hp = 1;
					return false;
				}
			}
		}

		return true;
	}

	public void AlphaUpdate()
	{
		//保险一下，如果死亡，那么破坏掉，第一次检查，发现了特修，那么马上回到死亡层方便后续检查
		if(this.gameObject.layer == LayerMask.NameToLayer(Layers._death) || Hp <= 0)
		{
			// Dead pieces and pieces already on the death layer are never faded.
			return;
		}
		//淡入淡出时间
		float duration = 1f;
		//更新透明度
		if (_objType == ObjType.Animal)
		{
			if(this.GetComponent<AnimalATKAndDamage>()._face!=null)
			{
				currentAlpha = this.GetComponent<AnimalATKAndDamage>()._face.GetCurrentAlpha();
				if (needToBeAlpha != currentAlpha)
				{
					currentAlpha = this.GetComponent<AnimalATKAndDamage>()._face.GetCurrentAlpha();
					if (alphaTimer == 0)
					{
						lastAlpha = currentAlpha;
					}
					alphaTimer += Time.deltaTime;
					// Lerps from the alpha captured when the timer was 0 toward the target over
					// one second. For example, fading from 1 to 0.3 gives 0.65 after half a
					// second.
					float alpha = Mathf.Lerp(lastAlpha, needToBeAlpha, alphaTimer / duration);
					this.GetComponent<AnimalATKAndDamage>()._face.SetAlpha(alpha);
					// Once the duration is exceeded, the exact target is written and the timer
					// resets, which ends the fade.
					if (alphaTimer > duration)
					{
						alphaTimer = 0;
						this.GetComponent<AnimalATKAndDamage>()._face.SetAlpha(needToBeAlpha);
						currentAlpha = needToBeAlpha;
					}
				}
			}
		}
		else if (_objType == ObjType.Board)
		{
			if (this.GetComponent<MeshRenderer>())
			{
				// The sentinel -1 makes the first call read the real material alpha.
				if (currentAlpha < 0)
				{
					currentAlpha = this.GetComponent<MeshRenderer>().material.color.a;
				}
				if (needToBeAlpha != currentAlpha)
				{
					currentAlpha = this.GetComponent<MeshRenderer>().material.color.a;
					if (alphaTimer == 0)
					{
						lastAlpha = currentAlpha;
					}
					alphaTimer += Time.deltaTime;
					float alpha = Mathf.Lerp(lastAlpha, needToBeAlpha, alphaTimer / duration);
					foreach (MeshRenderer sr in this.GetComponentsInChildren<MeshRenderer>(true))
					{
						// Alpha is stored as a byte, so 0.65 becomes 165.
						sr.material.color = new Color32(255, 255, 255, (byte)(255 * alpha));
					}
					if (alphaTimer > duration)
					{
						alphaTimer = 0;
						foreach (MeshRenderer sr in this.GetComponentsInChildren<MeshRenderer>(true))
						{
							sr.material.color = new Color32(255, 255, 255, (byte)(255 * needToBeAlpha));
							currentAlpha = needToBeAlpha;
						}
					}
				}
			}
		}
		else if (_objType == ObjType.Rope)
		{
			if (currentAlpha < 0 && this.GetComponentInChildren<SkinnedMeshRenderer>())
			{
				currentAlpha = this.GetComponentInChildren<SkinnedMeshRenderer>().material.color.a;
			}
			// Ropes fade only when a skinned mesh exists and its material has a _Color property.
			if ((needToBeAlpha != currentAlpha) && (this.GetComponentInChildren<SkinnedMeshRenderer>()) && this.GetComponentInChildren<SkinnedMeshRenderer>().material.HasProperty("_Color"))
			{
				currentAlpha = this.GetComponentInChildren<SkinnedMeshRenderer>().material.color.a;
				if (alphaTimer == 0)
				{
					lastAlpha = currentAlpha;
				}
				alphaTimer += Time.deltaTime;
				float alpha = Mathf.Lerp(lastAlpha, needToBeAlpha, alphaTimer / 1f);
				foreach (SkinnedMeshRenderer sr in this.GetComponentsInChildren<SkinnedMeshRenderer>(true))
				{
					sr.material.SetColor("_Color", new Color(1, 1, 1, alpha));
				}
				if (alphaTimer > duration)
				{
					currentAlpha = needToBeAlpha;
					alphaTimer = 0;
					foreach (SkinnedMeshRenderer sr in this.GetComponentsInChildren<SkinnedMeshRenderer>(true))
					{
						sr.material.SetColor("_Color", new Color(1, 1, 1, needToBeAlpha));
					}
				}
			}
		}
		else if (_objType == ObjType.Knot)
		{
			if (currentAlpha < 0)
			{
				// Knots read and write the material colour, which is separate from the
				// SpriteRenderer colour that the buff tints use.
				currentAlpha = this.GetComponent<SpriteRenderer>().material.color.a;
			}
			if (needToBeAlpha != currentAlpha)
			{
				currentAlpha = this.GetComponent<SpriteRenderer>().material.color.a;
				if (alphaTimer == 0)
				{
					lastAlpha = currentAlpha;
				}
				alphaTimer += Time.deltaTime;
				float alpha = Mathf.Lerp(lastAlpha, needToBeAlpha, alphaTimer / duration);
				foreach (SpriteRenderer sr in this.GetComponentsInChildren<SpriteRenderer>(true))
				{
					sr.material.color = new Color32(255, 255, 255, (byte)(255 * alpha));
				}
				if (alphaTimer > duration)
				{
					alphaTimer = 0;
					foreach (SpriteRenderer sr in this.GetComponentsInChildren<SpriteRenderer>(true))
					{
						sr.material.color = new Color32(255, 255, 255, (byte)(255 * needToBeAlpha));
					}
					currentAlpha = needToBeAlpha;
				}
			}
		}
	}

	/// <summary>
	/// 战斗过程中检查是否存在编队重合漏洞，存在就重整编队
	/// </summary>

	private void CheckFormationCrash()
	{
		// Runs only for live pieces in live PVP. The counter tracks consecutive frames spent
		// outside the board bounds, and any frame inside resets it.
		if (Hp > 0 && GameConfige._isPVP && !GameConfige.isReplay)
		{
			//如果不在位置框内
			if (transform.position.x > GameDefines.RightBoard || transform.position.x < GameDefines.LeftBoard || transform.position.y > GameDefines.UpBoard || transform.position.y < GameDefines.DownBoard)
			{
				CrashCounter++;
			}
			else
			{
				CrashCounter = 0;
			}
			// The sixth consecutive frame outside the bounds triggers the check.
			if (CrashCounter > 5)
			{
				//物所在左还是右侧
				bool LeftOrRight = false;
				// The owning side comes from the animal list for animals, from the piece itself
				// for ropes, and from the parent for boards and knots.
				if (_objType == ObjType.Animal)
				{
					if (GameManager.Instance._leftAnimalList.Contains(this.gameObject))
					{
						LeftOrRight = true;
					}
					else
					{
						LeftOrRight = false;
					}
				}
				else if (_objType == ObjType.Rope)
				{
					if (GameManager.Instance._leftList.Contains(this.gameObject))
					{
						LeftOrRight = true;
					}
					else
					{
						LeftOrRight = false;
					}
				}
				else if (_objType == ObjType.Board || _objType == ObjType.Knot)
				{
					if (GameManager.Instance._leftList.Contains(this.transform.parent.gameObject))
					{
						LeftOrRight = true;
					}
					else
					{
						LeftOrRight = false;
					}
				}
				// Only the client that owns this side rebuilds the formation. The other client
				// just resets its counter.
				if ((GameConfige._isClient && LeftOrRight) || (!GameConfige._isClient && !LeftOrRight))
				{
					GameManager.Instance.ReSetFormation();
				}
				else
				{
					CrashCounter = 0;
				}
			}
		}
	}



	#region NEWBIEUISHOW
	/// <summary>
	/// Only turns the highlight on. Turning it off is left to SetSuggestTarget(false).
	/// </summary>
	public void UpdateNewbeeNotification(Weapon weapon, float HpCOE)
	{
		if (CanBeSuggestTarget(weapon, HpCOE))
		{
			SetSuggestTarget(true);
		}
	}
	/// <summary>
	/// Compares the weapon's base attack against the target type's base Hp times HpCOE, ignoring
	/// current Hp and level. For example, with HpCOE 1.2 an animal qualifies once
	/// base_atn_to_animal reaches 108, since animals use a fixed 90.
	/// </summary>
	public bool CanBeSuggestTarget(Weapon weapon, float HpCOE)
	{
		bool CanBeSuggestTarget = false;
		DataWeapons data = TableWeapons.Instance.GetData(weapon.WeaponID);
		if (_objType == ObjType.Animal)
		{
			if (data.base_atn_to_animal >= 90 * HpCOE)
			{
				CanBeSuggestTarget = true;
			}
		}
		else if (_objType == ObjType.Board)
		{
			if (data.base_atn_to_board >= TableBoards.Instance.GetData(GetObjTypeID()).board_base_hp * HpCOE)
			{
				CanBeSuggestTarget = true;
			}
		}
		else if (_objType == ObjType.Knot)
		{
			if (data.base_atn_to_knot >= TableBoards.Instance.GetData(GetObjTypeID()).knot_base_hp * HpCOE)
			{
				CanBeSuggestTarget = true;
			}
		}
		else if (_objType == ObjType.Rope)
		{
			float baseHp = TableBoards.Instance.GetData(GetObjTypeID()).rope_base_hp;

			if (data.base_atn_to_rope >= TableBoards.Instance.GetData(GetObjTypeID()).rope_base_hp * HpCOE)
			{
				CanBeSuggestTarget = true;
			}
		}
		return CanBeSuggestTarget;
	}
	public void SetSuggestTarget(bool show)
	{
		switch (_objType)
		{
			case ObjType.Animal:
				if (GetComponent<AnimalATKAndDamage>()._face != null)
				{
					Color oriColor = GetComponent<AnimalATKAndDamage>()._face.GetCurrentColor();//当前面部贴图颜色
					// && binds tighter than ||, so this allows pure white to become ColorTwinkle
					// when showing, or ColorTwinkle to return to white when hiding. Any other tint
					// is left untouched.
					bool canChange = oriColor == new Color32(255, 255, 255, 255) && show || oriColor == Util.ColorTwinkle && !show;
					if (canChange)
					{
						GetComponent<AnimalATKAndDamage>()._face.TurnToColor(show ? Util.ColorTwinkle : Color.white);
					}
				}
				break;
			case ObjType.Board:
				Color oriColorBoard = GetComponent<MeshRenderer>().material.color;
				bool canChangeBoard = oriColorBoard == new Color32(255, 255, 255, 255) && show || oriColorBoard == Util.ColorTwinkle && !show;
				if (canChangeBoard)
				{
					GetComponent<MeshRenderer>().material.color = show ? Util.ColorTwinkle : Color.white;
				}
				break;
			case ObjType.Rope:
				// The rope's visible sprite is found at a fixed path under its fifth child. If it
				// is missing, nothing changes.
				Transform t = transform.GetChild(4).Find("RopePrefab/Global_CTRL/New Sprite");

				if (t != null)
				{
					Color oriColorRope = t.GetComponent<Renderer>().material.color;
					bool canChangeRope = oriColorRope == new Color32(255, 255, 255, 255) && show || oriColorRope == Util.ColorTwinkle && !show;
					if (canChangeRope)
					{
						t.GetComponent<Renderer>().material.color = show ? Util.ColorTwinkle : Color.white;
					}
				}
				break;
			case ObjType.Knot:
				Color oriColorKnot = GetComponent<SpriteRenderer>().color;
				bool canChangeKnot = oriColorKnot == new Color32(255, 255, 255, 255) && show || oriColorKnot == Util.ColorTwinkle && !show;
				if (canChangeKnot)
				{
					GetComponent<SpriteRenderer>().color = show ? Util.ColorTwinkle : Color.white;
				}
				break;
		}
	}
	#endregion
}
