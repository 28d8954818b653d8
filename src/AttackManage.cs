/*
 * Runs the slingshot attack of a turn-based battle for three kinds of shooter. Update handles the
 * human pull: a press picks an animal and calls InstantiteWeapon, holding moves the pointer and
 * calls PullingWeapon, and letting go fires through ReleaseStone. FixedUpdate drives auto-play
 * (UpdateWaitForPlayerAttack) and the AI shot (UpdateAIAttack, then AIAttackCallBack). All three
 * share the monkey, monkeyBody, weapon, arm and attackDir fields, and a shooter only takes the
 * sling while monkey is null. ReleaseStone, PlayerCancleAttack, SystemCancelAttack and the AI shot
 * set monkey back to null. Nothing in Update or FixedUpdate runs until Init has been called.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class AttackManage : MonoBehaviour
{
    /// <summary>
    /// Gate for Update and FixedUpdate. It stays false, and both return at once, until Init sets
    /// it.
    /// </summary>
    bool OPEN_COMPONENT = false;
    public static AttackManage _instance;

    private GameObject weapon;
    private GameObject monkeyBody;
    private Transform monkey;
    private Transform armShot;
    /// <summary>
    /// 发射弹弓的箭头
    /// </summary>
    private Transform armLong;

    /// <summary>
    /// 当前瞄准 是否越界的 箭头提示
    /// </summary>
    private Transform Triangle;

    /// <summary>
    /// Countdown in seconds, read only by UpdateAIAttack. While it is positive it drops by the
    /// frame time, and the frame it reaches zero sends EID_GetDargArmInfo once. AIAttackCallBack
    /// sets it back to zero when it fires.
    /// </summary>
    public float startDragTime = 0f;
    /// <summary>
    /// 本回合 玩家是否已经操作过
    /// </summary>
    public bool hasAttack = false;

    /// <summary>
    /// Cache for IsGetProp's roll. 0 means not rolled yet, 1 means the roll said use the prop, and
    /// -1 means it said no. AIAttackCallBack sets it back to 0 after each AI shot.
    /// </summary>
    int RandomGetPropState;

    /// <summary>
    /// The animal the human pressed. While it is non-null, Update treats the held pointer as a pull
    /// and the release as a shot. ReleaseStone, PlayerCancleAttack and SystemCancelAttack set it
    /// back to null.
    /// </summary>
    public GameObject AnimalAttacker;
    /// <summary>
    /// Auto-play launch direction, picked once when the pull starts. It points right on the left
    /// side and left on the right side, and it is also the direction handed to ReleaseStone.
    /// </summary>
    private Vector3 tuoGuanDir;
    /// <summary>
    /// Seconds since auto-play began this turn, counted in fixed steps. The pull runs from 0.5 s to
    /// 1.5 s, and the shot comes on the first step after 1.5 s.
    /// </summary>
    private float tuoGuanTimer;
    /// <summary>
    /// True while auto-play holds the sling. Update ignores human input while it is set, and
    /// UpdateWaitForPlayerAttack clears it after the shot.
    /// </summary>
    public bool isTuoGuanActive;
    /// <summary>
    /// The value 10 serves here only as the _inputTimer limit in AIAttackCallBack and CheckCanShot.
    /// The trajectory maths reads Physics2D.gravity instead.
    /// </summary>
    private const float Gravity = 10f;
    private float MAX_MAGNITUDE = 8;
    /// <summary>
    /// The getter scales the stored value by GameDefines.WorldSizeCoe, but the setter stores its
    /// value unscaled. For example, 8 with a coefficient of 0.5 reads back as 4, so assigning the
    /// value you just read shrinks it again.
    /// </summary>
    public float MaxMagnitude
    {
        get
        {
            return MAX_MAGNITUDE * GameDefines.WorldSizeCoe;
        }
        set
        {
            MAX_MAGNITUDE = value;
        }
    }

    public static AttackManage Instance
    {
        get
        {
            // Lazy lookup of the scene instance. _instance is public, so anything that assigns it
            // directly skips this search.
            if (_instance == null)
            {
                _instance = FindObjectOfType<AttackManage>();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Pull vector: the pointer's world position minus the attacker's body. The shot flies along
    /// its negation, so pulling down and to the left launches up and to the right.
    /// </summary>
    private Vector3 attackDir;
    private Vector3 staticDir_stage1 = new Vector3(-25, 1, 0);
    private Vector3 staticDir_stage2 = new Vector3(5f, 0, 0);
    private Vector3 staticDir_stage3 = new Vector3(-0.3f, 0.85f, 0);
    private const float NGUIRate = 1f;
    private float _alphaChange = 0f;
    private bool _print = false;
    private int con = 0;
    /// <summary>
    /// A negative value means the hint brightness coefficient has not been worked out for this
    /// pull. PullingWeapon fills it on its first frame, and release or cancel set it back to -1.
    /// </summary>
    private float alphaChangeHpCoe = -1f;

    /// <summary>
    /// 开启战斗系统
    /// </summary>
    public void Init()
    {
        OPEN_COMPONENT = true;
    }

    /// <summary>
    /// player 使用Input，ai使用以下逻辑
    /// </summary>
    private void UpdateAIAttack()
    {

        // AI logic runs only in PvP games played against the AI.
        if (GameConfige._isPVP && GameConfige._isPlayWithAI)
        {
            // Asb is true on the left turn when _isPlayWithAIAtLeft is false, or on the right turn
            // when it is true. Per the comment in AIAttackCallBack, that is the AI's turn.
            bool Asb = (GameManager.Instance._isLeftTurn && !GameConfige._isPlayWithAIAtLeft) || (GameManager.Instance._isRightTurn && GameConfige._isPlayWithAIAtLeft);
            if (Asb)
            {
                // When _inputTimer lies strictly between 0 and 5, the shot is forced. isForce lets
                // it fire even when GameManager.canAttack is false, and the return skips the prop
                // logic for this step.
                if (GameManager.Instance._inputTimer < 5 && GameManager.Instance._inputTimer > 0f)
                {
                    AIAttackCallBack(true);
                    return;
                }
                // The event fires once, on the step the countdown crosses zero. It reports the AI
                // attacker's posID with isCancel false.
                if (startDragTime > 0f)
                {
                    startDragTime -= Time.deltaTime;
                    if (startDragTime <= 0f)
                    {
                        SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_GetDargArmInfo
                    , new EventParamGetDragArmInfo()
                    {
                        isCancel = false,
                        posid = SystemBasis<AITacticManager>.Instance.Attacker.GetComponent<ObjIndex>().posID
                    });

                    }
                }
                // Early prop shot. While a prop timer runs or a first prop exists, the AI fires
                // ahead of the deadline only if its cached roll said yes, it has not fired yet,
                // and CheckCanShot predicts the stone will meet the prop.
                if (GameManager.Instance._propTimer > 0f || (GameManager.Instance.CurrentPropList.Count > 0 && GameManager.Instance.CurrentPropList[0] != null))
                {
                    if (IsGetProp() && !hasAttack && CheckCanShot())
                    {
                        AIAttackCallBack(false);
                    }
                }
            }
        }
    }

    private void DelayAttack()
    {
        AIAttackCallBack(false);
    }

    public void AIAttackCallBack(bool isForce = false)
    {
        // Above the limit the call is retried in 2 seconds. Invoke finds DelayAttack by its string
        // name, so renaming that method silently stops the retry, and the retry always passes
        // isForce false.
        if (GameManager.Instance._inputTimer >= Gravity)
        {
            Invoke("DelayAttack", 2f);
            return;
        }
        bool isAttack = false;
        // The AI side is picked by turn parity, and never during replay. With _isPlayWithAIAtLeft
        // set, odd Turns are AI turns, so Turns 3 fires and Turns 4 does not; without the flag it
        // is the reverse.
        if (GameConfige._isPVP && GameConfige._isPlayWithAI && GameConfige.isReplay == false)
        {
            if (GameConfige._isPlayWithAIAtLeft && GameManager.Instance.Turns % 2 != 0)
            {
                isAttack = true;
            }
            else if (!GameConfige._isPlayWithAIAtLeft && GameManager.Instance.Turns % 2 == 0)
            {
                isAttack = true;
            }
        }
        // monkey must be null, so the AI never takes the sling while another pull holds it.
        if (monkey == null && isAttack)
        {
            if (GameManager.Instance.canAttack || isForce)
            {
                if (!hasAttack)
                {
                    try
                    {
                        // hasAttack is set before any step that could throw, so even a failed shot
                        // blocks a second try this turn.
                        hasAttack = true;
                        startDragTime = 0f;

                        // The AI always uses full strength: the value is rounded to two decimals
                        // and divided by MaxMagnitude again at the AddVelocity call, so the factor
                        // stays about 1.
                        float magnitude = MaxMagnitude;
                        magnitude = (float)Math.Round(magnitude, 2);
                        monkey = SystemBasis<AITacticManager>.Instance.Attacker.transform;
                        monkeyBody = monkey.Find("monkeyBody").gameObject;
                        weapon = GameObject.Instantiate(monkey.GetComponent<AnimalATKAndDamage>().GetAnimalWeapon(), monkeyBody.transform.position, Quaternion.identity) as GameObject;
                        GameManager.Instance.CurrentWeapon = weapon;
                        List<GameObject> monkeyList = new List<GameObject>();
                        // The state, the stone layer and the list handed to the sync call all
                        // follow _isPlayWithAIAtLeft, matching the side chosen by isAttack above.
                        if (GameConfige._isPlayWithAIAtLeft)
                        {
                            // The AI facing a player at the left fires right-side stones, one
                            // facing a player at the right fires left-side stones. monkeyList is the opposing list passed to the sync
                            // call.
                            GameManager.Instance.GameState = GameState.RightPullingStone;
                            weapon.gameObject.layer = LayerMask.NameToLayer(Layers._rightStone);
                            monkeyList = GameManager.Instance._leftList;
                        }
                        else
                        {
                            GameManager.Instance.GameState = GameState.LeftPullingStone;
                            weapon.gameObject.layer = LayerMask.NameToLayer(Layers._leftStone);
                            monkeyList = GameManager.Instance._rightList;
                        }
                        weapon.GetComponent<Weapon>().InitWeaponData((int)monkey.GetComponent<ATKAndDamage>()._layer, monkey.gameObject.layer, monkey, monkey, 0, true, false);
                        // The stone is made a dynamic body so gravity acts on its flight once
                        // AddVelocity gives it speed.
                        weapon.GetComponent<Rigidbody2D>().isKinematic = false;
                        weapon.transform.position = monkeyBody.transform.position;
                        if (weapon.transform.Find("trail"))
                            weapon.transform.Find("trail").gameObject.SetActive(true);

                        float velocityCOE = weapon.GetComponent<Weapon>().velocityCOE;
                        // Odd turns read _rightJuJiTimes and even turns read _leftJuJiTimes. Only
                        // whether the count is above zero reaches GetAttackSpeed.
                        int ju = GameManager.Instance._rightJuJiTimes;
                        if (GameManager.Instance.Turns % 2 == 0)
                        {
                            ju = GameManager.Instance._leftJuJiTimes;
                        }
                        Vector3 dir = Util.GetAttackSpeed(weapon.GetComponent<Weapon>(), monkey.transform, ju > 0);

                        // The direction is normalised, then each part is rounded to two decimals,
                        // so (0.7071, 0.7071, 0) becomes (0.71, 0.71, 0). This rounded vector is
                        // the one both applied and passed to SendSyncOnAttack.
                        dir.Normalize();
                        dir = new Vector3((float)Math.Round(dir.x, 2), (float)Math.Round(dir.y, 2), (float)Math.Round(dir.z, 2));
                        // Speed is dir × magnitude / MaxMagnitude × velocityCOE. With MaxMagnitude
                        // 8 and velocityCOE 20, the factor is 8 / 8 = 1, so the stone leaves at
                        // about 20 along dir.
                        GameRoot.AddVelocity(weapon.GetComponent<Rigidbody2D>(), dir * magnitude / MaxMagnitude * velocityCOE);
                        weapon.GetComponent<Weapon>().OnFly();
                        monkey.GetComponent<AnimalATKAndDamage>().AttackTimes++;

                        #region AI Moves First

                        // StoneFlying is set before the sync call, so the state the call sees is
                        // already the flying one.
                        GameManager.Instance.GameState = GameState.StoneFlying;
                        NetSync.Instance.SendSyncOnAttack(weapon, monkeyList, monkey, dir, magnitude);

                        #endregion
                        GameManager.Instance._lastAttacker = monkey.gameObject;
                        // Releasing monkey lets the next shooter take the sling.
                        monkey = null;
                        LocalAIManager.getInstance().AI攻击开始();

                        // Resetting the cache makes IsGetProp roll afresh at the next decision.
                        RandomGetPropState = 0;

                        // Same parity test as isAttack. On the AI turn, every non-null prop has
                        // all its descendants moved to the Default layer and gets its effect
                        // created.
                        bool isAITurn = GameConfige._isPlayWithAIAtLeft && GameManager.Instance.Turns % 2 != 0 || GameManager.Instance.Turns % 2 == 0 && !GameConfige._isPlayWithAIAtLeft;
                        if (isAITurn && GameManager.Instance.CurrentPropList.Count > 0)
                        {
                            foreach (var CurrentProp in GameManager.Instance.CurrentPropList)
                            {
                                if (CurrentProp != null)
                                {
                                    foreach (var trans in CurrentProp.GetComponentsInChildren<Transform>(true))
                                    {
                                        trans.gameObject.layer = LayerMask.NameToLayer("Default");
                                    }
                                    GameManager.Instance.CreatePropEff(CurrentProp.transform, CurrentProp.GetComponent<PropItem>().type);
                                }
                            }
                        }
                    }
                    catch (System.Exception e)
                    {
                        Debug.LogError(e);
                        // If anything throws, the state is still forced to StoneFlying so the turn
                        // can move on, and the aim is dropped (the player's auto-play reuses monkey).
                        GameManager.Instance.GameState = GameState.StoneFlying;
                        monkey = null;
                    }
                }
            }
        }
    }

    public bool IsGetProp()
    {
        // The chance is rolled only once. Later calls return the cached answer until
        // AIAttackCallBack resets the state to 0.
        if (RandomGetPropState == 0)
        {
            // The chance works on a 0 to 100 scale, since it is compared with Util.RandomRange(0,
            // 100) below.
            float AI_IQ_Finial = GameConfige.AI_IQ_Finial;
            // With no prop id, or no table row for it, the method returns false without caching.
            // The state stays 0, so the next call checks again.
            if (GameManager.Instance._propIDList.Count == 0)
            {
                return false;
            }

            DataProps pt = TableProps.Instance.GetData(GameManager.Instance._propIDList[0]);
            if (pt == null)
            {
                return false;
            }
            // Scales the base chance by prop type; types not listed keep it. For example, a base
            // of 80 becomes 76 for 狙击, 68 for 火球 and 72 for 分身, while 炸弹 replaces it with 0.1
            // whatever the base.
            switch ((PropType)pt.type)
            {
                case PropType.流星火雨:
                    int max = GameManager.Instance.RightAliveAnimalCount;
                    if (!GameConfige._isClient)
                    {
                        max = GameManager.Instance.LeftAliveAnimalCount;
                    }
                    AI_IQ_Finial *= Mathf.Min(1, max / 5);
                    break;
                case PropType.多打一次:
                    AI_IQ_Finial *= 1f;
                    break;
                case PropType.反弹:
                    int max1 = GameManager.Instance.RightAliveAnimalCount;
                    if (GameConfige._isClient)
                    {
                        max1 = GameManager.Instance.LeftAliveAnimalCount;
                    }
                    AI_IQ_Finial *= Mathf.Min(1, 3 / max1);
                    break;
                case PropType.治疗:
                    AI_IQ_Finial *= 1f;
                    break;
                case PropType.狙击:
                    AI_IQ_Finial *= 0.95f;
                    break;
                case PropType.火球:
                    AI_IQ_Finial *= 0.85f;
                    break;
                case PropType.分身:
                    AI_IQ_Finial *= 0.9f;
                    break;
                // The chance depends on how many animals are alive on the side the client flag
                // picks. Two give ×0.25, one gives ×0.5, and any other count gives 0.
                case PropType.冰冻:
                    int max2 = GameManager.Instance.RightAliveAnimalCount;
                    if (!GameConfige._isClient)
                    {
                        max2 = GameManager.Instance.LeftAliveAnimalCount;
                    }
                    if (max2 == 2)
                    {
                        AI_IQ_Finial *= 0.25f;
                    }
                    else if (max2 == 1)
                    {
                        AI_IQ_Finial *= 0.5f;
                    }
                    else
                    {
                        AI_IQ_Finial = 0;
                    }
                    break;
                case PropType.炸弹:
                    AI_IQ_Finial = 0.1f;
                    break;
            }
            // A roll above the chance caches -1 and returns false; otherwise the method caches 1
            // and returns true. With a chance of 76, a roll of 50 uses the prop.
            var rand = Util.RandomRange(0, 100);
            if (rand > AI_IQ_Finial)
            {
                RandomGetPropState = -1;
                return false;
            }
            else
            {
                RandomGetPropState = 1;
                return true;
            }
        }
        else
        {
            return RandomGetPropState > 0;
        }
    }

    bool CheckCanShot()
    {
        // Above 10 the AI never fires early, and below 6 it always may. Only values from 6 to 10
        // run the interception prediction below.
        if (GameManager.Instance._inputTimer > Gravity)
        {
            return false;
        }
        else if (GameManager.Instance._inputTimer < 6)
        {
            return true;
        }
        if (GameManager.Instance.CurrentPropList.Count == 0)
        {
            return false;
        }
        GameObject CurrentProp = GameManager.Instance.CurrentPropList[0];
        if (CurrentProp == null)
        {
            return false;
        }
        GameObject Animal = SystemBasis<AITacticManager>.Instance.Attacker;
        if (SystemBasis<AITacticManager>.Instance.Attacker == null)
        {
            LogManager.LogError("没有找到Attacker！");
            return false;
        }
        // A throwaway stone is built only to read velocityCOE and the launch speed the real shot
        // would get. It is destroyed as soon as the speed is known.
        GameObject Weapon = GameObject.Instantiate(Animal.GetComponent<AnimalATKAndDamage>().GetAnimalWeapon(), Animal.transform.Find("monkeyBody").position, Quaternion.identity) as GameObject;
        Weapon.GetComponent<Weapon>().InitWeaponData((int)Animal.GetComponent<ATKAndDamage>()._layer, Animal.gameObject.layer, Animal.transform, Animal.transform, 0, false, false);
        float velocityCOE = Weapon.GetComponent<Weapon>().velocityCOE;
        int ju = GameManager.Instance._rightJuJiTimes;
        if (GameManager.Instance.Turns % 2 == 0)
        {
            ju = GameManager.Instance._leftJuJiTimes;
        }
        Vector3 StoneSpeed = Util.GetAttackSpeed(Weapon.GetComponent<Weapon>(), Animal.transform, ju > 0);
        StoneSpeed = new Vector3((float)Math.Round(StoneSpeed.x, 2), (float)Math.Round(StoneSpeed.y, 2), (float)Math.Round(StoneSpeed.z, 2));
        Vector3 AttackSpeed = StoneSpeed * velocityCOE;
        GameObject.Destroy(Weapon);
        // The angle to +x is folded into 0..90 degrees so the same cosine and sine maths serves
        // shots to either side. It is then converted to radians.
        float radians = Vector3.Angle(AttackSpeed, Vector3.right);
        radians = radians > 90 ? 180 - radians : radians;
        radians = Mathf.Deg2Rad * radians;
        float G = Physics2D.gravity.magnitude;
        G = -G;
        // Flight time to the centre line is the horizontal distance divided by the horizontal
        // speed. For example, 6 units at speed 12 and 60 degrees gives 6 / (12 × 0.5) = 1 s.
        float TouchTime = Mathf.Abs(Animal.transform.Find("monkeyBody").position.x - GameDefines._centerLineX) / (AttackSpeed.magnitude * Mathf.Cos(radians));
        // Stone height at that time is y0 + v·sinθ·t + ½·G·t², with G negative. From y0 = 0, with
        // v = 12, θ = 60° and t = 1, that gives about 10.39 − 4.9 = 5.49.
        float LastBallYPos = Animal.transform.Find("monkeyBody").position.y + AttackSpeed.magnitude * Mathf.Sin(radians) * TouchTime + 0.5f * G * TouchTime * TouchTime;
        // The prop's height is pushed forward the same way, from its current vertical speed under
        // the same gravity.
        float LastPropPos = CurrentProp.transform.position.y + CurrentProp.GetComponent<Rigidbody2D>().velocity.y * TouchTime + 0.5f * G * TouchTime * TouchTime;
        // Fires only if both heights land within 0.5 of each other and the prop is currently
        // falling.
        if (Mathf.Abs(LastBallYPos - LastPropPos) < 0.5f)
        {
            if (CurrentProp.GetComponent<Rigidbody2D>().velocity.y < 0f)
            {
                return true;
            }
        }
        return false;
    }

    public Vector3 AttackDir
    {
        get { return attackDir; }
        set { attackDir = value; }
    }

    #region 创建拉拽的投石锤弓箭
    /// <summary>
    /// 创建长斧头
    /// </summary>
    public void InstantiteWeapon()
    {
        // Everything below reads AnimalAttacker, so it must be set before this is called, as
        // Update does.
        SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_CheckCloseNewbeeCangshu, null);

        monkeyBody = AnimalAttacker.transform.Find("monkeyBody").gameObject;
        monkey = AnimalAttacker.transform;
        armShot = monkey.Find("arm_shot");
        armLong = monkeyBody.transform.Find("arm_long");
        Triangle = monkeyBody.transform.Find("Triangle");
        // For the first 10 battles only: the side is the right list if it holds the attacker, else
        // the left. A tip is shown once for each living sibling of the same type id whose _layer
        // is higher than the attacker's.
        var NEWBEE_BATTLE_NUM = PlayerData.Instance.SumBattleTimesFromBeginning;
        if (NEWBEE_BATTLE_NUM < 10)
        {
            List<GameObject> curList = GameManager.Instance._leftAnimalList;
            if (GameManager.Instance._rightAnimalList.Contains(monkey.gameObject))
            {
                curList = GameManager.Instance._rightAnimalList;
            }
            int atkid = monkey.GetComponent<ATKAndDamage>().GetObjTypeID(true);
            foreach (var sibAni in curList)
            {
                if (sibAni.gameObject != monkey)
                {
                    ATKAndDamage sibATKandDamage = sibAni.gameObject.GetComponent<ATKAndDamage>();
                    if (sibATKandDamage.GetObjTypeID(true) == atkid && (int)sibATKandDamage._layer > (int)monkey.GetComponent<ATKAndDamage>()._layer)
                    {
                        if (sibATKandDamage.Hp > 0f)
                        {
                            //温馨提示
                            SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_ShowTips_PVP, new Event_ShowTips() { label = Util.GetLanguageStr(20350) });
                        }
                    }
                }
            }
        }
        // Only the left turn on the client counts as left. Every other case, including any right
        // turn, takes the right-side branch below.
        bool isLeftTurn = (GameManager.Instance._isLeftTurn && GameConfige._isClient);
        bool isRightTurn = (GameManager.Instance._isRightTurn && !GameConfige._isClient);
        // The visible arm starts at scale 0.01, until PullingWeapon sizes it on the first pull
        // frame. armShot is moved to the _cannotSee layer until release or cancel puts it back.
        armLong.Find("arm_long").gameObject.SetActive(true);
        armLong.localScale = Vector3.one * 0.01f;
        armShot.gameObject.layer = LayerMask.NameToLayer(Layers._cannotSee);
        //手的动画
        if (monkey.GetComponent<AnimalATKAndDamage>()._face != null)
        {
            monkey.GetComponent<AnimalATKAndDamage>()._face.ShowLeftHand(false, true);
        }
        //计算武器位置
        float m_magnitude = Mathf.Min(attackDir.magnitude / NGUIRate, MaxMagnitude);
        Vector3 position = monkeyBody.transform.position + (-attackDir.normalized) * m_magnitude;
        weapon = GameObject.Instantiate(monkey.GetComponent<AnimalATKAndDamage>().GetAnimalWeapon(), position, Quaternion.identity) as GameObject;
        // Code 0 tells the network a drag started; PlayerCancleAttack sends 1 for the same posID.
        NetManager.Instance.SendBattleDargArmFormation(monkey.GetComponent<ObjIndex>().posID, 0);
        // The stone is kinematic while held, so gravity does not drag it away from where
        // PullingWeapon places it.
        weapon.GetComponent<Rigidbody2D>().isKinematic = true;
        //如果弹射关卡中获得静止球道具，为了避免玩家重开，影响本来关卡无法使用道具的性质，在关卡开始之前处理物体质量
        if (GameConfige._gameType == GameType.Stage_stone)
        {
            weapon.GetComponent<Rigidbody2D>().mass /= 2;
        }
        GameManager.Instance.CurrentWeapon = weapon;
        List<GameObject> curAnimalList = new List<GameObject>();
        int test = monkey.GetComponent<ObjIndex>().posID;
        if (test > 100)
        {
            test -= 100;
        }
        if (isLeftTurn)
        {
            GameManager.Instance.GameState = GameState.LeftPullingStone;
            curAnimalList = GameManager.Instance._leftAnimalList;
            weapon.gameObject.layer = LayerMask.NameToLayer(Layers._leftStone);
        }
        else
        {
            GameManager.Instance.GameState = GameState.RightPullingStone;
            curAnimalList = GameManager.Instance._rightAnimalList;
            weapon.gameObject.layer = LayerMask.NameToLayer(Layers._rightStone);
        }
        weapon.GetComponent<Weapon>().InitWeaponData((int)monkey.GetComponent<ATKAndDamage>()._layer, monkey.gameObject.layer, monkey, monkey, 0, true, true);

        //将场景的动物提亮
        foreach (var animal in curAnimalList)
        {
            if (animal != monkey.gameObject)
            {
                ChangeShader(animal, true);
                if (animal.GetComponent<AnimalATKAndDamage>()._face != null)
                {
                    animal.GetComponent<AnimalATKAndDamage>()._face.TurnDark(true);
                }
            }
            else
            {
                foreach (var spr in animal.GetComponentsInChildren<SpriteRenderer>(true))
                {
                    spr.sortingOrder += 20;
                }
            }
        }
    }

    /// <summary>
    /// 拖着投石锤弓箭
    /// </summary>
    public void PullingWeapon()
    {
        // Without a stone, the method logs an error and rebuilds the pull through
        // InstantiteWeapon, which needs AnimalAttacker to still be set.
        if (weapon != null)
        {
            bool isLeftTurn = (GameManager.Instance._isLeftTurn && GameConfige._isClient);
            bool isRightTurn = (GameManager.Instance._isRightTurn && !GameConfige._isClient);

            // The stone sits along the pointer direction at the clamped distance. attackDir (3,4)
            // with a maximum of 8 gives a distance of 5; (6,8) has length 10 and is clamped to 8,
            // giving an offset of (4.8, 6.4).
            float dragMag = Mathf.Min(attackDir.magnitude / 1f, MaxMagnitude);
            Vector3 weaponPosition = monkeyBody.transform.position + (attackDir.normalized * dragMag);
            weapon.transform.position = weaponPosition;
            // DrawTrack gets the unclamped length, while the stone and the arm use the clamped
            // one.
            weapon.GetComponent<Weapon>().DrawTrack(attackDir.normalized, monkeyBody.transform, attackDir.magnitude);
            // The arm's x scale follows the clamped pull, and a copy goes to
            // GameManager.armLongLocalScaleCurPulling.
            armLong.transform.localScale = new Vector3(dragMag * GameDefines._armLongCOE / GameDefines.WorldSizeCoe, 1, 1);
            GameManager.Instance.armLongLocalScaleCurPulling = armLong.transform.localScale;
            if (isLeftTurn)
            {
                // Left side: the angle is measured from left and negated for upward pulls, so
                // (-1,1) gives -45 degrees. The right side measures from right and applies the
                // negated angle, so (1,1) also gives -45 degrees. Triangle copies the same z
                // angle.
                float angle = Vector2.Angle(attackDir, Vector3.left);
                if (attackDir.y > 0)
                {
                    angle = -angle;
                }
                armLong.rotation = Quaternion.Euler(armLong.rotation.eulerAngles.x, armLong.rotation.eulerAngles.y, angle);
                Triangle.rotation = Quaternion.Euler(armLong.rotation.eulerAngles.x, armLong.rotation.eulerAngles.y, angle);
            }
            else
            {
                float angle = Vector2.Angle(attackDir, Vector3.right);
                if (attackDir.y > 0)
                {
                    angle = -angle;
                }
                armLong.rotation = Quaternion.Euler(armLong.rotation.eulerAngles.x, armLong.rotation.eulerAngles.y, -angle);
                Triangle.rotation = Quaternion.Euler(armLong.rotation.eulerAngles.x, armLong.rotation.eulerAngles.y, -angle);
            }
            _alphaChange += Time.deltaTime;
            if (_alphaChange > 1f)
            {
                _alphaChange -= 1f;
            }
            // The opposing list: _leftList on the non-client's right turn, and _rightList in every
            // other case.
            List<GameObject> curAnimalList = GameManager.Instance._leftList;
            if (!isRightTurn)
            {
                curAnimalList = GameManager.Instance._rightList;
            }
            float randChange = 1f;
            if (_alphaChange < 0.5f)
            {
                randChange -= _alphaChange * 2f;
            }
            else
            {
                randChange = (_alphaChange - 0.5f) * 2f;
            }
            // Target hints are skipped in the balloon and stone stage types.
            if (GameConfige._gameType != GameType.Stage_balloon && GameConfige._gameType != GameType.Stage_stone && GameConfige._gameType != GameType.Stage_New_Balloon)
            {
                //获取指示亮度系数
                if (this.alphaChangeHpCoe < 0f)
                {
                    this.alphaChangeHpCoe = GetNewbeeNotificationHpCoe(curAnimalList, weapon.GetComponent<Weapon>(), 1.0f);
                }
                foreach (var subList in curAnimalList)
                {
                    foreach (var ani in subList.GetComponentsInChildren<ATKAndDamage>())
                    {
                        ani.UpdateNewbeeNotification(weapon.GetComponent<Weapon>(), alphaChangeHpCoe);
                    }
                }
            }
        }
        else
        {
            Debug.LogError("武器逻辑异常,进入补丁");
            InstantiteWeapon();
        }
    }
    private float GetNewbeeNotificationHpCoe(List<GameObject> list, Weapon weapon, float HpCOE)
    {
        // Steps down from HpCOE in 0.1 steps, and returns the first value at which any target in
        // the lists accepts the weapon. If none accepts at 1.0 or 0.9 but one does at 0.8, the
        // result is 0.8. Once the value falls to 0.1 or below, it returns 0.1, so a start of 1.0
        // makes about ten calls at most.
        float result = HpCOE;
        foreach (var subList in list)
        {
            foreach (ATKAndDamage ani in subList.GetComponentsInChildren<ATKAndDamage>())
            {
                if (ani.CanBeSuggestTarget(weapon, HpCOE))
                {
                    return HpCOE;
                }
            }
        }
        if (HpCOE <= 0.1f)
        {
            return 0.1f;
        }
        else
        {
            return GetNewbeeNotificationHpCoe(list, weapon, HpCOE - 0.1f);
        }
    }
    /// <summary>
    /// 取消攻击
    /// </summary>
    public void PlayerCancleAttack()
    {
        SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_CheckOpenNewbeeCangshu, null);
        // Triangle, armLong, armShot and monkey are used without null checks, so this requires
        // InstantiteWeapon to have run for the current pull.
        Triangle.gameObject.SetActive(false);
        armLong.Find("arm_long").gameObject.SetActive(false);
        if (monkey.GetComponent<AnimalATKAndDamage>()._face != null)
        {
            monkey.GetComponent<AnimalATKAndDamage>()._face.ShowLeftHand(true, false);
        }
        armShot.gameObject.layer = LayerMask.NameToLayer(Layers._armHang);
        if (weapon != null)
        {
            weapon.GetComponent<Weapon>().DestoryTrack();
            GameObject.Destroy(weapon);
        }
        //恢复灰度
        List<GameObject> ownerList = new List<GameObject>();
        List<GameObject> enemyList = new List<GameObject>();
        // The state goes back to waiting for input on the side that was pulling: left for the
        // client's left turn, right otherwise.
        if (GameManager.Instance._isLeftTurn && GameConfige._isClient)
        {
            GameManager.Instance.GameState = GameState.WaitingForLeftInput;
            ownerList = GameManager.Instance._leftAnimalList;
            enemyList = GameManager.Instance._rightList;
        }
        else
        {
            GameManager.Instance.GameState = GameState.WaitingForRightInput;
            ownerList = GameManager.Instance._rightAnimalList;
            enemyList = GameManager.Instance._leftList;
        }
        foreach (var animal in ownerList)
        {
            if (animal != monkey.gameObject)
            {
                ChangeShader(animal, false);
                if (animal.GetComponent<AnimalATKAndDamage>()._face != null)
                {
                    animal.GetComponent<AnimalATKAndDamage>()._face.TurnDark(false);
                }
            }
            else
            {
                foreach (var spr in animal.GetComponentsInChildren<SpriteRenderer>(true))
                {
                    spr.sortingOrder -= 20;
                }
            }
        }
        // Clears the target hints that PullingWeapon switched on across the opposing lists.
        foreach (var enemy in enemyList)
        {
            foreach (ATKAndDamage ani in enemy.GetComponentsInChildren<ATKAndDamage>())
            {
                ani.SetSuggestTarget(false);
            }
        }
        //发送取消投石的消息
        NetManager.Instance.SendBattleDargArmFormation(monkey.GetComponent<ObjIndex>().posID, 1);
        // These resets free the sling for a new press and force the hint coefficient to be worked
        // out again.
        AnimalAttacker = null;
        monkey = null;
        _alphaChange = 0f;
        this.alphaChangeHpCoe = -1f;
    }
    /// <summary>
    /// 释放攻击
    /// </summary>
    public void ReleaseStone()
    {
        // Fires opposite to the pull vector.
        ReleaseStone(-attackDir);
    }
    private bool CheckNewbeeCanAttack(int posID)
    {
        //新手关卡中不是指定站位点的攻击无效
        if (!GameConfige._isPVP)
        {
            // Outside PvP, a tutorial row for this stage and turn fixes which standing spot may
            // attack. A wrong attacker makes the required animal's face blink for 2 and returns
            // false, and ReleaseStone then cancels the pull.
            DataStageNewbee newbeeData = TableStageNewbee.Instance.GetStageNewbeeData(GameConfige.stageID, GameManager.Instance.Turns);
            if (newbeeData != null && newbeeData.attackerPosID != posID)
            {
                foreach (var ani in GameManager.Instance._leftAnimalList)
                {
                    if (ani.GetComponent<ObjIndex>().posID == newbeeData.attackerPosID)
                    {
                        ani.GetComponent<AnimalATKAndDamage>()._face.SetTwinkle(2f);
                        break;
                    }
                }
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// 释放攻击
    /// </summary>
    public void ReleaseStone(Vector3 direction)
    {
        AnimalATKAndDamage animal = monkey.GetComponent<AnimalATKAndDamage>();
        // Cancels instead of firing when the stone is missing, the tutorial check fails, or the
        // shot heads the wrong way. The client must fire with x ≥ 0 and the other side with x ≤ 0,
        // so x = 0 passes both.
        if ((GameConfige._isClient && direction.x < 0) || (!GameConfige._isClient && direction.x > 0) || weapon == null || !CheckNewbeeCanAttack(animal.GetComponent<ObjIndex>().posID))
        {
            PlayerCancleAttack();
            return;
        }
        if (Triangle != null)
        {
            Triangle.gameObject.SetActive(false);
        }
        if (!GameConfige._isPVP)
        {
            SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_ShowOffTips_Stage, null);
        }
        armLong.Find("arm_long").gameObject.SetActive(false);
        if (animal._face != null)
        {
            animal._face.ShowLeftHand(true, false);
        }
        armShot.gameObject.layer = monkeyBody.layer;
        // Pull length does not change speed: magnitude is the full maximum and is divided by
        // MaxMagnitude again at the AddVelocity call. Only the direction and velocityCOE matter.
        float magnitude = MaxMagnitude;
        magnitude = (float)Math.Round(magnitude, 2);
        weapon.GetComponent<Rigidbody2D>().isKinematic = false;
        // Tutorial or helper aiming may replace the direction. The result comes back normalised
        // and is then rounded to two decimals, the same vector sent to SendSyncOnAttack.
        direction = CheckNewBeeAttackDir(direction);
        direction = new Vector3((float)Math.Round(direction.x, 2), (float)Math.Round(direction.y, 2), (float)Math.Round(direction.z, 2));

        // The stone is snapped back onto the body, so every flight starts from the same point
        // however far it was pulled.
        weapon.transform.position = monkeyBody.transform.position;
        if (weapon.transform.Find("trail"))
            weapon.transform.Find("trail").gameObject.SetActive(true);
        GameRoot.AddVelocity(weapon.GetComponent<Rigidbody2D>(), direction * magnitude / MaxMagnitude * weapon.GetComponent<Weapon>().velocityCOE);
        weapon.GetComponent<Weapon>().OnFly();
        animal.AttackTimes++;
        GameManager.Instance._lastAttacker = monkey.gameObject;
        SystemBasis<AITacticManager>.Instance.PlayerLastAttacker = monkey.gameObject;
        // Per-type attack counts are recorded only when the pulling state matches this branch's
        // side test: the client flag without AI, or _isPlayWithAIAtLeft with AI.
        // CheckNewBeeAttackDir reads this dictionary.
        if ((!GameConfige._isPlayWithAI && ((GameConfige._isClient && GameManager.Instance.GameState == GameState.LeftPullingStone) || (!GameConfige._isClient && GameManager.Instance.GameState == GameState.RightPullingStone)))
            || (GameConfige._isPlayWithAI && ((GameConfige._isPlayWithAIAtLeft && GameManager.Instance.GameState == GameState.LeftPullingStone) || (!GameConfige._isPlayWithAIAtLeft && GameManager.Instance.GameState == GameState.RightPullingStone)))
        )
        {
            int animalAtkID = animal.GetObjTypeID(false);
            if (GameManager.Instance.animalAttackDic.ContainsKey(animalAtkID))
            {
                GameManager.Instance.animalAttackDic[animalAtkID]++;
            }
            else
            {
                GameManager.Instance.animalAttackDic.Add(animalAtkID, 1);
            }
            GameManager.Instance._lastAttackerID = animalAtkID;
        }
        LocalAIManager.getInstance().玩家攻击开始();
        //取消高亮显示
        List<GameObject> ownerList = new List<GameObject>();
        List<GameObject> enemyList = new List<GameObject>();
        if (GameManager.Instance._isLeftTurn && GameConfige._isClient)
        {
            ownerList = GameManager.Instance._leftAnimalList;
            enemyList = GameManager.Instance._rightList;
        }
        else
        {
            ownerList = GameManager.Instance._rightAnimalList;
            enemyList = GameManager.Instance._leftList;
        }
        foreach (var animal2 in ownerList)
        {
            if (animal2 != monkey.gameObject)
            {
                ChangeShader(animal2, false);
                if (animal2.GetComponent<AnimalATKAndDamage>()._face != null)
                {
                    animal2.GetComponent<AnimalATKAndDamage>()._face.TurnDark(false);
                }
            }
            else
            {
                // On the attacker, 20 is taken off sortingOrder only when the result stays above
                // 0.
                foreach (var spr in animal2.GetComponentsInChildren<SpriteRenderer>(true))
                {
                    if (spr.sortingOrder - 20 > 0)
                        spr.sortingOrder -= 20;
                }
            }
        }
        foreach (var enemy in enemyList)
        {
            foreach (ATKAndDamage ani in enemy.GetComponentsInChildren<ATKAndDamage>())
            {
                ani.SetSuggestTarget(false);
            }
        }
        alphaChangeHpCoe = -1f;
        if (GameConfige._isPVP)
        {
            // In PvP, the shot is synced with the opposing list, the rounded direction and the
            // full magnitude.
            NetSync.Instance.SendSyncOnAttack(weapon, enemyList, monkey, direction, magnitude);
            _print = true;
            con = 0;
        }

        // Leaving teach mode restores normal time scale and clears the flag.
        if (GameManager.Instance.teachMode)
        {
            GameRoot.SetTimeScale(1f);
            GameManager.Instance.teachMode = false;
        }
        GameManager.Instance.GameState = GameState.StoneFlying;

        AnimalAttacker = null;
        monkey = null;
        _alphaChange = 0f;
    }

    Vector3 CheckNewBeeAttackDir(Vector3 direction)
    {
        if (!GameConfige._isPVP)
        {
            // Tutorial aiming: the target is the last body in _rightList whose ATKID matches the
            // row. The direction is then recomputed with a high arc when needHighattack is
            // positive.
            DataStageNewbee newbeeData = TableStageNewbee.Instance.GetStageNewbeeData(GameConfige.stageID, GameManager.Instance.Turns);

            if (newbeeData != null)
            {
                Transform target = null;
                foreach (var list in GameManager.Instance._rightList)
                {
                    foreach (var ani in list.GetComponentsInChildren<ATKAndDamage>())
                    {
                        if (ani.ATKID == newbeeData.targetAtkID)
                        {
                            target = ani.GetBodyTrans();
                        }
                    }
                }
                direction = Util.GetAttackDir(weapon.GetComponent<Weapon>(), monkey, target, newbeeData.needHighattack > 0);
            }
        }

        //先判断 这个玩家是否应该刻意攻击boss
        if (GameConfige._isPVP == true && GameConfige.isReplay == false)
        {
            // Helper aiming on the fifth battle for attacker id 10002. It runs while that id has
            // no entry in animalAttackDic or newbeeHelpAttack is set, and the sixth battle does
            // the same for id 10003.
            if (PlayerData.Instance.SumBattleTimesFromBeginning == 5)
            {
                if (monkey.GetComponent<ATKAndDamage>().GetObjRealID() == 10002)
                {
                    if (GameManager.Instance.animalAttackDic.ContainsKey(10002) == false || GameManager.Instance.newbeeHelpAttack == true)
                    {
                        Transform target = null;
                        float min = -1f;
                        // Among living StringATKAndDamage bodies in _rightList, keeps the one
                        // whose aim direction is closest in angle to the player's. If the player
                        // aims at 30 degrees and candidates need 40 and 70, the first wins with a
                        // difference of 10.
                        foreach (var ani in GameManager.Instance._rightList)
                        {
                            StringATKAndDamage sibATKandDamage = ani.GetComponent<StringATKAndDamage>();
                            if (sibATKandDamage != null && sibATKandDamage.Hp > 0)
                            {
                                Transform curBodyPos = sibATKandDamage.GetBodyTrans();
                                Vector3 newBoat = Util.GetAttackDir(weapon.GetComponent<Weapon>(), monkey, curBodyPos, false);
                                if (newBoat != Vector3.zero)
                                {
                                    float curDiff = Vector3.Angle(direction, newBoat);
                                    if (curDiff < min || min < 0)
                                    {
                                        min = curDiff;
                                        target = curBodyPos;
                                    }
                                }
                            }
                        }

                        // Snaps only when the best difference is 25 degrees or less, and then
                        // clears newbeeHelpAttack so the help is spent.
                        if (min <= 25 && target != null)
                        {
                            direction = Util.GetAttackDir(weapon.GetComponent<Weapon>(), monkey, target, false);
                            GameManager.Instance.newbeeHelpAttack = false;
                        }
                    }
                }
            }
            else if (PlayerData.Instance.SumBattleTimesFromBeginning == 6)
            {
                if (monkey.GetComponent<ATKAndDamage>().GetObjRealID() == 10003)
                {
                    if (GameManager.Instance.animalAttackDic.ContainsKey(10003) == false)
                    {
                        Transform target = null;
                        float min = -1f;
                        foreach (var ani in GameManager.Instance._rightList)
                        {
                            AnimalATKAndDamage sibATKandDamage = ani.GetComponent<AnimalATKAndDamage>();
                            if (sibATKandDamage && sibATKandDamage.Hp > 0)
                            {
                                Transform curBodyPos = sibATKandDamage.GetBodyTrans();
                                Vector3 newBoat = Util.GetAttackDir(weapon.GetComponent<Weapon>(), monkey, curBodyPos, false);
                                if (newBoat != Vector3.zero)
                                {
                                    float curDiff = Vector3.Angle(direction, newBoat);
                                    if (curDiff < min || min < 0)
                                    {
                                        min = curDiff;
                                        target = curBodyPos;
                                    }
                                }
                            }
                        }

                        // This branch uses living AnimalATKAndDamage bodies and snaps to the
                        // closest one with no angle limit.
                        if (target != null)
                        {
                            direction = Util.GetAttackDir(weapon.GetComponent<Weapon>(), monkey, target, false);
                        }
                    }
                }
            }
        }

        // Every return path is normalised, so callers can pass a direction of any length, as
        // auto-play does with ×100.
        return direction.normalized;
    }
    #endregion
    public void FixedUpdate()
    {
        // Nothing runs before Init, during replay, or while paused. Auto-play is handled before
        // the AI on each step.
        if (!OPEN_COMPONENT) return;

        if (GameConfige.isReplay)
        {
            return;
        }

        if (GameManager.Instance.GameState == GameState.Pause)
        {
            return;
        }

        UpdateWaitForPlayerAttack();
        UpdateAIAttack();
    }

    /// <summary>
    /// player 第一次使用
    /// </summary>
    private void UpdateWaitForPlayerAttack()
    {
        // A side counts only on its own device turn, and only when no AI is playing that side.
        bool isLeftTurn = (GameManager.Instance._isLeftTurn && GameConfige._isClient) && (GameConfige._isPlayWithAIAtLeft || !GameConfige._isPlayWithAI);
        bool isRightTurn = (GameManager.Instance._isRightTurn && !GameConfige._isClient) && (!GameConfige._isPlayWithAIAtLeft || !GameConfige._isPlayWithAI);
        if (isLeftTurn || isRightTurn)
        {
            if (GameManager.Instance.isTuoGuan || this.isTuoGuanActive)
            {
                // The timer advances only while auto-play is on, and is zeroed whenever it is off.
                tuoGuanTimer += Time.fixedDeltaTime;
                if (tuoGuanTimer > 0.5f && tuoGuanTimer < 1.5f)
                {
                    // The first step in the window sets up the pull. If no animal can attack, it
                    // returns and tries again on later steps while the timer is still inside the
                    // window.
                    if (monkey == null)
                    {
                        GameObject tuoGuanAttacker = GetTuoGuanAttacker(isLeftTurn);
                        if (tuoGuanAttacker == null)
                        {
                            return;
                        }
                        monkey = tuoGuanAttacker.transform;
                        if (monkey == null)
                        {
                            return;
                        }
                        isTuoGuanActive = true;
                        monkeyBody = monkey.transform.Find("monkeyBody").gameObject;
                        weapon = GameObject.Instantiate(monkey.GetComponent<AnimalATKAndDamage>().GetAnimalWeapon(), monkeyBody.transform.position, Quaternion.identity) as GameObject;
                        NetManager.Instance.SendBattleDargArmFormation(monkey.GetComponent<ObjIndex>().posID, 0);
                        weapon.GetComponent<Rigidbody2D>().isKinematic = true;
                        weapon.gameObject.layer = LayerMask.NameToLayer(Layers._rightStone);
                        if (!isRightTurn)
                        {
                            weapon.gameObject.layer = LayerMask.NameToLayer(Layers._leftStone);
                        }
                        int test = monkey.GetComponent<ObjIndex>().posID;
                        if (test > 100)
                        {
                            test -= 100;
                        }
                        weapon.GetComponent<Weapon>().InitWeaponData((int)monkey.GetComponent<ATKAndDamage>()._layer, monkey.gameObject.layer, monkey, monkey, 0, true, true);
                        GameManager.Instance.CurrentWeapon = weapon;
                        GameManager.Instance.GameState = GameState.RightPullingStone;
                        if (isLeftTurn)
                        {
                            GameManager.Instance.GameState = GameState.LeftPullingStone;
                        }
                        armLong = monkeyBody.transform.Find("arm_long");
                        armShot = monkey.transform.Find("arm_shot");
                        armLong.Find("arm_long").gameObject.SetActive(true);
                        armLong.localScale = Vector3.one * 0.01f;
                        armShot.gameObject.layer = LayerMask.NameToLayer(Layers._cannotSee);
                        //手的动画
                        if (monkey.GetComponent<AnimalATKAndDamage>()._face != null)
                        {
                            monkey.GetComponent<AnimalATKAndDamage>()._face.ShowLeftHand(false, false);
                        }
                        // The angle is 25 to 40 degrees above horizontal, or 5 to 15 when the
                        // shooter's side has a positive JuJi count. The x sign of tuoGuanDir
                        // matches what ReleaseStone's side check accepts.
                        float angle = Util.RandomRange(25, 40);
                        if ((GameManager.Instance._leftJuJiTimes > 0 && GameConfige._isClient) || (GameManager.Instance._rightJuJiTimes > 0 && !GameConfige._isClient))
                        {
                            angle = Util.RandomRange(5, 15);
                        }
                        tuoGuanDir = new Vector3(Mathf.Cos(angle * Mathf.Deg2Rad), Mathf.Sin(angle * Mathf.Deg2Rad), 0);
                        if (isRightTurn)
                        {
                            tuoGuanDir = new Vector3(-Mathf.Cos(angle * Mathf.Deg2Rad), Mathf.Sin(angle * Mathf.Deg2Rad), 0);
                        }
                    }
                    // Over one second, the stone slides from the body to body − tuoGuanDir ×
                    // MaxMagnitude. At a timer of 1.0 it is halfway, 0.5 × MaxMagnitude behind.
                    Vector3 curBallPos = Vector3.Lerp(monkeyBody.transform.position, monkeyBody.transform.position - tuoGuanDir * MaxMagnitude, (tuoGuanTimer - 0.5f) / 1f);
                    weapon.transform.position = curBallPos;
                    armLong.transform.localScale = new Vector3(Vector3.Distance(monkeyBody.transform.position, curBallPos) * GameDefines._armLongCOE / GameDefines.WorldSizeCoe, 1, 1);
                    // Arm rotation comes from the angle to straight down. For tuoGuanDir (0.866,
                    // 0.5) that angle is 120, giving -30 degrees, or 30 on the left side.
                    float angle2 = Vector3.Angle(tuoGuanDir, Vector3.down);
                    armLong.rotation = Quaternion.Euler(armLong.rotation.eulerAngles.x, armLong.rotation.eulerAngles.y, 90 - angle2);
                    if (isLeftTurn)
                    {
                        armLong.rotation = Quaternion.Euler(armLong.rotation.eulerAngles.x, armLong.rotation.eulerAngles.y, angle2 - 90);
                    }
                }
                else if (tuoGuanTimer > 1.5f && monkey != null)
                {
                    // Fires along tuoGuanDir. The ×100 has no effect on speed because the
                    // direction is normalised before use. Clearing the timer, monkey and the
                    // active flag ends auto-play's hold on the sling.
                    ReleaseStone(tuoGuanDir * 100f);
                    tuoGuanTimer = 0f;
                    monkey = null;
                    isTuoGuanActive = false;
                }
            }
            else
            {
                tuoGuanTimer = 0f;
            }
        }
    }

    public void Update()
    {
        if (!OPEN_COMPONENT) return;
        // player 使用Input: on the side's own turn a press on one of its animals (GetTargettedGO: the body under the
        // pointer, or the side's nearest one towards its edge) takes up the sling, moving the pointer pulls it
        // (AttackDir: the pointer's place from the body), the release shoots.
        bool isLeftTurn = (GameManager.Instance._isLeftTurn && GameConfige._isClient) && (GameConfige._isPlayWithAIAtLeft || !GameConfige._isPlayWithAI);
        bool isRightTurn = (GameManager.Instance._isRightTurn && !GameConfige._isClient) && (!GameConfige._isPlayWithAIAtLeft || !GameConfige._isPlayWithAI);
        // Human input is ignored off-turn, during replay, and while auto-play is on or still
        // holding a pull.
        if (!(isLeftTurn || isRightTurn) || GameConfige.isReplay || GameManager.Instance.isTuoGuan || isTuoGuanActive)
        {
            return;
        }
        if (Input.GetMouseButtonDown(0) && AnimalAttacker == null)
        {
            GameObject pressed = GetTargettedGO(Input.mousePosition);
            // The pressed object must be the monkeyBody of an animal in the current side's list
            // that GameManager.CanAniamlAttack allows. Otherwise AnimalAttacker stays null and the
            // press does nothing.
            AnimalAttacker = (isLeftTurn ? GameManager.Instance._leftAnimalList : GameManager.Instance._rightAnimalList).Find(a => a.transform.Find("monkeyBody").gameObject == pressed && GameManager.Instance.CanAniamlAttack(a));
            if (AnimalAttacker != null)
            {
                // A zero pull makes InstantiteWeapon place the stone on the body.
                AttackDir = Vector3.zero;
                InstantiteWeapon();
            }
        }
        else if (Input.GetMouseButton(0) && AnimalAttacker != null)
        {
            // The cast to Vector2 drops the depth difference, so the pull stays flat in the play
            // plane.
            AttackDir = (Vector2)(Camera.main.ScreenToWorldPoint(Input.mousePosition) - monkeyBody.transform.position);
            PullingWeapon();
        }
        else if (Input.GetMouseButtonUp(0) && AnimalAttacker != null)
        {
            ReleaseStone();
        }
    }
    public void SystemCancelAttack()
    {
        // These two are cleared even when nothing is held, which stops a pending auto-play pull
        // and any human drag.
        AnimalAttacker = null;
        tuoGuanTimer = 0f;
        if (monkey == null)
        {
            return;
        }
        // Unlike PlayerCancleAttack, every part is null-checked, both sides are restored, and
        // weapon is also cleared. No state change and no network message are sent.
        if (Triangle != null)
        {
            Triangle.gameObject.SetActive(false);
        }
        if (armLong != null)
        {
            armLong.Find("arm_long").gameObject.SetActive(false);
        }
        if (monkey.GetComponent<AnimalATKAndDamage>()._face != null)
        {
            monkey.GetComponent<AnimalATKAndDamage>()._face.ShowLeftHand(true, false);
        }
        if (armShot != null)
        {
            armShot.gameObject.layer = LayerMask.NameToLayer(Layers._armHang);
        }
        if (weapon != null)
        {
            weapon.GetComponent<Weapon>().DestoryTrack();
            GameObject.Destroy(weapon);
        }
        //恢复灰度
        foreach (var animal in GameManager.Instance._leftAnimalList)
        {
            if (animal != monkey.gameObject)
            {
                ChangeShader(animal, false);
                if (animal.GetComponent<AnimalATKAndDamage>()._face != null)
                {
                    animal.GetComponent<AnimalATKAndDamage>()._face.TurnDark(false);
                }
            }
            else
            {
                foreach (var spr in animal.GetComponentsInChildren<SpriteRenderer>(true))
                {
                    if (spr.sortingOrder - 20 > 0)
                        spr.sortingOrder -= 20;
                }
            }
        }
        foreach (var animal in GameManager.Instance._rightAnimalList)
        {
            if (animal != monkey.gameObject)
            {
                ChangeShader(animal, false);
                if (animal.GetComponent<AnimalATKAndDamage>()._face != null)
                {
                    animal.GetComponent<AnimalATKAndDamage>()._face.TurnDark(false);
                }
            }
            else
            {
                foreach (var spr in animal.GetComponentsInChildren<SpriteRenderer>(true))
                {
                    if (spr.sortingOrder - 20 > 0)
                        spr.sortingOrder -= 20;
                }
            }
        }
        foreach (var subList in GameManager.Instance._leftList)
        {
            foreach (ATKAndDamage ani in subList.GetComponentsInChildren<ATKAndDamage>())
            {
                ani.SetSuggestTarget(false);
            }
        }
        foreach (var animal in GameManager.Instance._rightList)
        {
            foreach (ATKAndDamage ani in animal.GetComponentsInChildren<ATKAndDamage>())
            {
                ani.SetSuggestTarget(false);
            }
        }
        monkey = null;
        weapon = null;
        _alphaChange = 0f;
        this.alphaChangeHpCoe = -1f;
    }

    void ChangeShader(GameObject mon, bool toBeBlack)
    {
    }


    private GameObject GetTargettedGO(Vector2 screenPosition)
    {
        // A 2D ray hit returns the hit collider's object, which Update then compares with each
        // animal's monkeyBody.
        Ray ray = Camera.main.ScreenPointToRay(screenPosition);
        RaycastHit2D hit = Physics2D.GetRayIntersection(ray);
        if (hit.collider != null)
        {
            return hit.collider.gameObject;
        }
        //如果将鼠标拖到边界 上也会锁定目标
        Vector3 fPos = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, Camera.main.ScreenToWorldPoint(new Vector3(0, 0, 0)).z));
        float distance = 1000;
        GameObject target = null;
        List<GameObject> eList = GameManager.Instance._leftAnimalList;
        if (GameManager.Instance.Turns % 2 != 0)
        {
            eList = GameManager.Instance._rightAnimalList;
        }
        foreach (GameObject dPos in eList)
        {
            float newDis = Vector2.Distance(fPos, dPos.transform.Find("monkeyBody").position);
            bool haiwei;
            if (GameManager.Instance.Turns % 2 == 0 && fPos.x < dPos.transform.Find("monkeyBody").position.x)
            {
                haiwei = true;
            }
            else if (GameManager.Instance.Turns % 2 != 0 && fPos.x > dPos.transform.Find("monkeyBody").position.x)
            {
                haiwei = true;
            }
            else
            {
                haiwei = false;
            }
            if (newDis < distance && haiwei)
            {
                distance = newDis;
                target = dPos;
            }
        }
        if (target != null)
        {
            // The body child is returned, not the animal, so the match in Update still works.
            return target.transform.Find("monkeyBody").gameObject;
        }
        return null;
    }

    /// <summary>
    /// 计算速度
    /// </summary>
    private Vector3 GetDir(Vector3 animalPos, Vector3 target)
    {
        Vector3 direction = Vector3.zero;

        int _vXNormal = 36;
        float _vYG = 10f;

        float distance = Vector3.Distance(animalPos, target);
        float disY = target.y - animalPos.y;
        float disX = target.x - animalPos.x;
        // The result has a fixed x of 36. Its y is disY × 36 / distance + 0.5 × 10 × distance /
        // 36, so a level target 36 away gives (36, 5, 0).
        float _vCos = (disX) / _vXNormal;
        float _vSin = (disY * _vXNormal / distance + (0.5f * _vYG * distance / _vXNormal));
        Vector3 xx = _vSin * new Vector3(0, 1, 0);
        float _vNormal = _vXNormal;
        direction = xx + _vNormal * (target - animalPos).normalized;
        return new Vector3(_vXNormal, _vSin, 0);
    }
    private Vector3 GetTargetPos()
    {
        Vector3 pos = Vector3.zero;
        List<Vector3> posList = new List<Vector3>();
        // Collects the body positions of living right-side animals, then picks one at an index
        // drawn by Util.RandomRange(0, count).
        foreach (var ani in GameManager.Instance._rightAnimalList)
        {
            if (ani.GetComponent<ATKAndDamage>().Hp > 0)
            {
                posList.Add(ani.transform.Find("monkeyBody").position);
            }
        }
        pos = posList[Util.RandomRange(0, posList.Count)];
        return pos;
    }
    public GameObject GetTuoGuanAttacker(bool isLeft)
    {
        var List = GameManager.Instance._rightAnimalList;
        if (isLeft)
        {
            List = GameManager.Instance._leftAnimalList;
        }

        // Returns the first animal, in list order, that GameManager.CanAniamlAttack allows, or
        // null when none qualifies.
        foreach (var ani in List)
        {
            if (GameManager.Instance.CanAniamlAttack(ani))
            {
                return ani;
            }
        }
        return null;
    }
}
