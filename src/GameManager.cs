using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The battle controller. Init builds both sides' trees from their formations (the left one from
/// PlayerData.GetLeftFormationData, the right one from GetRightFormationData: the opponent, the AI's
/// formation or the stage) and then runs the turns: even turns belong to the left side, odd turns
/// to the right. A turn waits for input (AttackManage drives the pull and the release), follows the
/// weapon while it flies, settles the damage, and hands over to the other side, until one side has
/// no animal left; the result then goes to the server and the game returns to the main scene.
/// </summary>
public class GameManager : MonoBehaviour, ILocalAI
{
    // Seconds a side has for its shot; the AI shoots once fewer than 5 remain (AttackManage), so
    // it thinks for a second.
    public const float TURN_TIME = 15f;
    public const float AI_TURN_TIME = 6f;
    // Longest flight before the turn is settled anyway, and the pause after the last weapon.
    public const float MAX_FLY_TIME = 12f;
    public const float SETTLE_TIME = 1f;

    private static GameManager _instance;
    public static GameManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<GameManager>();
                if (_instance == null)
                {
                    _instance = new GameObject("GameManager").AddComponent<GameManager>();
                }
            }
            return _instance;
        }
    }

    private GameState _gameState = GameState.Null;
    public GameState GameState
    {
        get { return _gameState; }
        set
        {
            if (_gameState != value)
            {
                Debug.Log(string.Format("[Battle] turn {0}: {1} -> {2}", Turns, _gameState, value));
                _stateTimer = 0;
            }
            _gameState = value;
            // A side's turn flag is up only while it may aim and shoot: once the shot is away
            // (or the turn is being settled) nothing may start another one.
            bool input = value == GameState.WaitingForLeftInput || value == GameState.WaitingForRightInput
                || value == GameState.LeftPullingStone || value == GameState.RightPullingStone;
            _isLeftTurn = input && LeftPlays;
            _isRightTurn = input && !LeftPlays;
        }
    }

    public int Turns;
    // Even turns are the left side's, odd ones the right side's.
    private bool LeftPlays
    {
        get { return Turns % 2 == 0; }
    }
    public bool _isLeftTurn;
    public bool _isRightTurn;

    public GameObject _leftRoot;
    public GameObject _rightRoot;
    public List<GameObject> _leftList = new List<GameObject>();
    public List<GameObject> _rightList = new List<GameObject>();
    public List<GameObject> _leftAnimalList = new List<GameObject>();
    public List<GameObject> _rightAnimalList = new List<GameObject>();

    public GameObject CurrentWeapon;
    public GameObject _lastAttacker;
    public int _lastAttackerID;
    public Dictionary<int, int> animalAttackDic = new Dictionary<int, int>();
    public Vector3 armLongLocalScaleCurPulling = Vector3.zero;

    public List<GameObject> CurrentPropList = new List<GameObject>();
    public List<int> _propIDList = new List<int>();
    public float _propTimer = -1f;
    public bool _forceInsProp;
    public int _forceNotInsProp;
    public int GetPropCounts;

    public float _inputTimer;
    public bool canAttack;
    public bool isTuoGuan;
    public bool teachMode;
    public bool newbeeHelpAttack;
    public bool isLeftWinGame;
    public bool bInitAnimalFace;
    public bool CanAnimalsLaugh = true;

    public bool _canStartGame;
    public bool _canGoToNextTurn;
    public int _nextGoToTurn;

    public int _ThisTurnTuZiDeathState;
    public bool _getOneMoreTurnThisRound;
    public bool _getOneMoreTurnAIFlag;
    public bool _getFireRainThisRound;
    public bool _getInvisibleThisRound;
    public bool _getRecoverHpPropThisRound;
    public bool _getReboundThisRound;
    public bool _isWeaponAttackedSth;
    public int _leftJuJiTimes;
    public int _rightJuJiTimes;

    public int _currentballoonLose;
    public int _stageInitDeathAnimal;

    // Ten digits shared by both clients (from the battle key) that seed the per-turn random picks.
    public int[] _laoShuStr = new int[10];
    public string LastNetInfoStr_Self = string.Empty;
    public float CurrentTurnSumDamage;
    // TableUnityPower row that scales the float-damage font.
    public int DamageFontSizeCOE = 1;

    public Dictionary<ObjType, int> leftBattleEventCountsDic = new Dictionary<ObjType, int>();
    public Dictionary<ObjType, int> rightBattleEventCountsDic = new Dictionary<ObjType, int>();

    private List<AnimalATKAndDamage> _currentTurnKills = new List<AnimalATKAndDamage>();
    private int _leftKills;
    private int _rightKills;
    private bool _battleFinished;
    private bool _resultSent;
    private float _stateTimer;
    private float _settleTimer;
    private bool _laughed;
    private bool _turnAccounted;
    private int _juJiAtTurnStart;
    private int _tuZiStateAtTurnStart;
    private GameObject _weaponTemplates;
    private Dictionary<int, GameObject> _weaponPrefabs = new Dictionary<int, GameObject>();

    // Weapon id (DataAnimals.weapon_id, the same number as DamageType) -> weapon class; the prefab
    // under Prefabs/Weapons/ is named after the class. Ids with no class of their own throw stones.
    private static readonly Dictionary<int, string> WeaponClassNames = new Dictionary<int, string>
    {
        { 1, "Stone" }, { 2, "FeiBiao" }, { 3, "Stone" }, { 4, "ZhangLang" }, { 5, "HuiXuanBiao" },
        { 6, "HuoDan" }, { 7, "XueQiu" }, { 8, "LaoShuWeapon" }, { 9, "CangShuWeapon" },
        { 10, "MaoNiuWeapon" }, { 11, "WuGuiWeapon" }, { 12, "BaiLangWeapon" }, { 14, "HeMaWeapon" },
        { 15, "ChangJingLuWeapon" }, { 16, "HuoQiu" }, { 18, "BingKuai" },
        { 26, "ShiZiWeapon" }, { 27, "DuSheWeapon" }, { 28, "KaoLaWeapon" }, { 29, "YeZhuWeapon" },
        { 30, "XiongMaoWeapon" }, { 31, "ZongXiongWeapon" }, { 32, "XiaoZhuWeapon" },
        { 36, "LongBaoBaoWeapon" }, { 37, "HuoLongWeapon" }, { 38, "BangQiu" }, { 99, "HuoLieNiaoWeapon" },
    };

    // Formation slots: board slots hang under a board end of their parent slot (0 = the root),
    // animal slots hang from a board end. The same tree serves every formation id; the formation
    // table gives the rope and board lengths of each layer.
    private static readonly Dictionary<int, int[]> SlotParents = new Dictionary<int, int[]>
    {
        // slot, { parent slot, end: -1 left / 1 right / 0 middle }. The top board holds boards
        // only: animals stand on the second and third layers, as the HP rules by layer expect.
        { 3, new int[] { 0, 0 } },
        { 7, new int[] { 3, -1 } }, { 11, new int[] { 3, 1 } },
        { 14, new int[] { 7, 1 } }, { 16, new int[] { 11, -1 } },
        { 1, new int[] { 7, -1 } }, { 2, new int[] { 11, 1 } },
        { 5, new int[] { 14, -1 } }, { 9, new int[] { 14, 1 } },
        { 12, new int[] { 16, -1 } }, { 8, new int[] { 16, 1 } },
    };
    private static readonly int[] BoardSlots = new int[] { 3, 7, 11, 14, 16 };
    private const int ROPE_POS_OFFSET = 50;
    private const float LEFT_ROOT_X = 10f;
    private const float RIGHT_ROOT_X = 46f;
    private const float ROOT_Y = 40f;
    private const float FIELD_FLOOR_Y = 0f;

    public int LeftAliveAnimalCount
    {
        get { return CountAlive(_leftAnimalList); }
    }

    public int RightAliveAnimalCount
    {
        get { return CountAlive(_rightAnimalList); }
    }

    #region INIT
    /// <summary>
    /// Builds the battle: clears the last battle's state, makes both trees and the scene's managers,
    /// then starts with the opening camera sweep (or at once when the stage skips it).
    /// </summary>
    public void Init()
    {
        ResetBattleState();
        EnsureSceneObjects();
        SetLayerCollisions();
        LocalAIManager.init(this, false);
        if (GameConfige._isPVP && !GameConfige.isReplay && !GameConfige._isPlayWithAI)
        {
            _canStartGame = false;
        }
        else
        {
            _canStartGame = true;
        }
        FillLaoShuStr();
        if (!GameConfige.isReplay)
        {
            // The two sides' levels, which scale each shot (Weapon.GetLevelCOE).
            bool playerLeft = !GameConfige._isPVP || (GameConfige._isPlayWithAI ? GameConfige._isPlayWithAIAtLeft : GameConfige._isClient);
            int playerLevel = Mathf.Max(1, PlayerData.Instance.Level);
            int enemyLevel = Mathf.Max(1, GameConfige._isPVP ? PlayerData.Instance.enemyLevel : playerLevel);
            PlayerData.Instance._leftLevel = playerLeft ? playerLevel : enemyLevel;
            PlayerData.Instance._rightLevel = playerLeft ? enemyLevel : playerLevel;
            if (GameConfige._isPVP)
            {
                StartReplayRecord();
            }
        }
        DamageFontSizeCOE = Mathf.Clamp(PlayerData.Instance.Level, 1, Mathf.Max(1, TableUnityPower.Instance.Count));

        if (!GameConfige._isPVP && GameConfige._gameType == GameType.Stage_tree)
        {
            // A stage's enemy: its stage_tree row, as ATKAndDamage reads the stage's HP coefficients.
            PlayerData.Instance.SetEnemyInfo(TableStage_tree.Instance.GetData(GameConfige.analysisStageID).right_formation);
        }
        _leftRoot = BuildSide(PlayerData.Instance.GetLeftFormationData(), true);
        _rightRoot = BuildSide(PlayerData.Instance.GetRightFormationData(), false);
        InitPieces(_leftRoot);
        InitPieces(_rightRoot);
        // The trees as built, kept inactive: NetSync rebuilds a side from them when a sync has alive a piece that died here.
        NetSync.Instance._originalTree_Left = KeepTemplate(_leftRoot);
        NetSync.Instance._originalTree_Right = KeepTemplate(_rightRoot);
        _stageInitDeathAnimal = 0;
        bInitAnimalFace = true;
        Debug.Log(string.Format("[Battle] start: left {0} animals, right {1} animals", _leftAnimalList.Count, _rightAnimalList.Count));

        bool playAni = TableStage.Instance.GetMap().ContainsKey((uint)GameConfige.stageID) && TableStage.Instance.GetData(GameConfige.stageID).play_start_animation == 1;
        if (GameConfige._isPVP || playAni)
        {
            GameState = GameState.PlayingStartAnimation;
        }
        else
        {
            OnGameStart();
        }
    }

    // The replay's header (Util.RecodeReplayData): both sides as the match record has them; the
    // turns' shots and syncs are added by NetSync as they are sent and received.
    private void StartReplayRecord()
    {
        PlayerData pd = PlayerData.Instance;
        pd._rePlayBattleDataDic.Clear();
        pd._rePlayKey = GameConfige.BattleKey;
        pd._leftFormation = pd.GetLeftFormationData();
        pd._rightFormation = pd.GetRightFormationData();
        PlayerData.RecordData r = pd.CurRecordData;
        if (r == null)
        {
            return;
        }
        pd._leftIcon = r.left_icon;
        pd._leftName = r.left_role_name;
        pd._leftScore = r.nleft_score.ToString();
        pd._rightIcon = r.right_icon;
        pd._rightName = r.right_role_name;
        pd._rightScore = r.nright_score.ToString();
        pd._leftheadframeID = r.left_head_id;
        pd._rightheadframeID = r.right_head_id;
        pd._leftUserID = r.left_userid;
        pd._rightUserID = r.right_userid;
    }

    private void ResetBattleState()
    {
        Turns = 0;
        _isLeftTurn = _isRightTurn = false;
        _leftList.Clear();
        _rightList.Clear();
        _leftAnimalList.Clear();
        _rightAnimalList.Clear();
        if (_leftRoot != null)
        {
            Destroy(_leftRoot);
        }
        if (_rightRoot != null)
        {
            Destroy(_rightRoot);
        }
        CurrentWeapon = null;
        _lastAttacker = null;
        _lastAttackerID = 0;
        animalAttackDic.Clear();
        CurrentPropList.Clear();
        _propIDList.Clear();
        _propTimer = -1f;
        _forceInsProp = false;
        _forceNotInsProp = 0;
        GetPropCounts = 0;
        _inputTimer = 0;
        canAttack = false;
        isTuoGuan = false;
        isLeftWinGame = false;
        _canGoToNextTurn = false;
        _nextGoToTurn = 0;
        _ThisTurnTuZiDeathState = 0;
        _leftJuJiTimes = _rightJuJiTimes = 0;
        _currentballoonLose = 0;
        CurrentTurnSumDamage = 0;
        LastNetInfoStr_Self = string.Empty;
        leftBattleEventCountsDic.Clear();
        rightBattleEventCountsDic.Clear();
        _currentTurnKills.Clear();
        _leftKills = _rightKills = 0;
        _battleFinished = false;
        _resultSent = false;
        ResetRoundFlags();
        _gameState = GameState.Null;
    }

    private void ResetRoundFlags()
    {
        _getOneMoreTurnThisRound = false;
        _getOneMoreTurnAIFlag = false;
        _getFireRainThisRound = false;
        _getInvisibleThisRound = false;
        _getRecoverHpPropThisRound = false;
        _getReboundThisRound = false;
        _isWeaponAttackedSth = false;
        CanAnimalsLaugh = true;
        _laughed = false;
        _turnAccounted = false;
        _settleTimer = 0;
        _stateTimer = 0;
    }

    /// <summary>
    /// The battle scene's manager objects, as the scene file would carry them.
    /// </summary>
    private void EnsureSceneObjects()
    {
        if (FindObjectOfType<CameraManager>() == null && Camera.main == null)
        {
            // The battle camera under its shaking root; the shake curve keeps the root's rest
            // height (0) at both ends.
            GameObject cameraRoot = new GameObject("BattleCamera");
            GameObject cameraObj = new GameObject("Main Camera");
            cameraObj.tag = "MainCamera";
            cameraObj.transform.SetParent(cameraRoot.transform, false);
            cameraObj.transform.localPosition = new Vector3(GameDefines._centerLineX, 10f, -10f);
            Camera cam = cameraObj.AddComponent<Camera>();
            cam.orthographic = true;
            CameraManager manager = cameraObj.AddComponent<CameraManager>();
            manager.shakeCameraCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.1f, 0.4f), new Keyframe(0.25f, -0.3f), new Keyframe(0.5f, 0.15f), new Keyframe(1f, 0f));
        }
        if (FindObjectOfType<AttackManage>() == null)
        {
            new GameObject("AttackManage").AddComponent<AttackManage>();
        }
        if (FindObjectOfType<EnemyAI>() == null)
        {
            new GameObject("EnemyAI").AddComponent<EnemyAI>();
        }
        if (FindObjectOfType<MaterialManager>() == null)
        {
            // The material the ropes' wear stages are made from (a blank one: the art is missing).
            new GameObject("MaterialManager").AddComponent<MaterialManager>().Item = new Material(Shader.Find("Sprites/Default"));
        }
        if (FindObjectOfType<NetSync>() == null)
        {
            // NetSync hands a received shot to the EnemyAI on its own object (GetComponent<EnemyAI>).
            FindObjectOfType<EnemyAI>().gameObject.AddComponent<NetSync>();
        }
        foreach (bool right in new bool[] { true, false })
        {
            // The meteor shower prop's six spawn points over a side's tree (Weapon.OnGetProp finds them by name):
            // a row high above it, set back against the meteors' slant (0.4 across a unit down) so they fall
            // across the tree's width.
            string name = right ? "LiuXingHuoYu_R" : "LiuXingHuoYu_L";
            if (GameObject.Find(name) == null)
            {
                LiuXingHuoYuParent shower = new GameObject(name).AddComponent<LiuXingHuoYuParent>();
                shower.pos = new Transform[6];
                for (int i = 0; i < shower.pos.Length; i++)
                {
                    float x = (right ? RIGHT_ROOT_X : LEFT_ROOT_X) + (i - 2.5f) * 1.4f;
                    shower.pos[i] = new GameObject("pos" + i).transform;
                    shower.pos[i].SetParent(shower.transform, false);
                    shower.pos[i].position = new Vector3(right ? x - 6.8f : x + 6.8f, ROOT_Y + 10f, 0);
                }
            }
        }
    }

    /// <summary>
    /// The battle's layer matrix, as the project settings keep it: a side's stones pass through
    /// that side's own tree and hit the other one; the trees, the stones among themselves and the
    /// hidden layers do not meet. The gravity is the project's too: the weapons' launch speed is
    /// tuned to 30 (Weapon.SetVelocityCOE scales by the square root of gravity / 30).
    /// </summary>
    private static void SetLayerCollisions()
    {
        Physics2D.gravity = new Vector2(0f, -30f);
        int left = LayerMask.NameToLayer(Layers._left);
        int right = LayerMask.NameToLayer(Layers._right);
        int leftStone = LayerMask.NameToLayer(Layers._leftStone);
        int rightStone = LayerMask.NameToLayer(Layers._rightStone);
        int[] hidden = new int[] { LayerMask.NameToLayer(Layers._cannotSee), LayerMask.NameToLayer(Layers._armHang), LayerMask.NameToLayer(Layers._death) };
        Physics2D.IgnoreLayerCollision(leftStone, left, true);
        Physics2D.IgnoreLayerCollision(rightStone, right, true);
        Physics2D.IgnoreLayerCollision(leftStone, right, false);
        Physics2D.IgnoreLayerCollision(rightStone, left, false);
        Physics2D.IgnoreLayerCollision(leftStone, rightStone, true);
        Physics2D.IgnoreLayerCollision(leftStone, leftStone, true);
        Physics2D.IgnoreLayerCollision(rightStone, rightStone, true);
        Physics2D.IgnoreLayerCollision(left, right, true);
        Physics2D.IgnoreLayerCollision(left, left, true);
        Physics2D.IgnoreLayerCollision(right, right, true);
        // A weapon made but given no side (it keeps its prefab's Default layer, as AttackManage.CheckCanShot's
        // throwaway one at the AI attacker's body) meets no tree.
        Physics2D.IgnoreLayerCollision(0, left, true);
        Physics2D.IgnoreLayerCollision(0, right, true);
        foreach (int h in hidden)
        {
            Physics2D.IgnoreLayerCollision(leftStone, h, true);
            Physics2D.IgnoreLayerCollision(rightStone, h, true);
        }
    }

    // Ten digits from the battle key, so both clients of a match draw the same numbers.
    private void FillLaoShuStr()
    {
        string key = GameConfige.BattleKey ?? string.Empty;
        int seed = 17;
        foreach (char c in key)
        {
            seed = unchecked(seed * 31 + c);
        }
        System.Random r = new System.Random(seed);
        for (int i = 0; i < _laoShuStr.Length; i++)
        {
            _laoShuStr[i] = r.Next(1, 100);
        }
    }
    #endregion

    #region BUILD
    /// <summary>
    /// Makes one side's tree under a new root: each board slot is a board (woodL, woodM knot, woodR,
    /// counterweights) with its rope, hung under its parent slot; each animal slot is an animal
    /// hung from a board end. Left-side slot ids are offset by 100, as the game keeps them.
    /// </summary>
    private GameObject BuildSide(FormationData data, bool isLeft)
    {
        GameObject root = new GameObject(isLeft ? "LeftRoot" : "RightRoot");
        root.transform.position = new Vector3(isLeft ? LEFT_ROOT_X : RIGHT_ROOT_X, ROOT_Y, 0);
        int layer = LayerMask.NameToLayer(isLeft ? Layers._left : Layers._right);
        root.layer = layer;
        if (data == null)
        {
            return root;
        }
        DataFormation shape = TableFormation.Instance.GetMap().ContainsKey((uint)data.formationID) ? TableFormation.Instance.GetData(data.formationID) : null;
        int posOffset = isLeft ? 100 : 0;
        Dictionary<int, Transform> boards = new Dictionary<int, Transform>();

        // The tree always has its five boards (the animals' layers rest on them); the formation
        // gives their kinds, and a slot it leaves open takes the kind of its first board.
        Dictionary<int, NewBoardData> boardsDic = new Dictionary<int, NewBoardData>(data.boardsDic);
        foreach (int slot in BoardSlots)
        {
            if (!boardsDic.ContainsKey(slot) && data.boardsDic.Count > 0)
            {
                NewBoardData first = new List<NewBoardData>(data.boardsDic.Values)[0];
                boardsDic[slot] = new NewBoardData { KeyID = first.KeyID, TypeID = first.TypeID, Level = first.Level, PosID = slot };
            }
        }
        List<int> boardSlots = new List<int>(boardsDic.Keys);
        boardSlots.Sort((a, b) => SlotDepth(a).CompareTo(SlotDepth(b)));
        foreach (int slot in boardSlots)
        {
            NewBoardData board = boardsDic[slot];
            int depth = SlotDepth(slot);
            float ropeLength = LayerValue(shape != null ? shape.rope_length : null, depth, 1.2f) * 3f;
            float boardLength = LayerValue(shape != null ? shape.board_length : null, depth, 1.8f) * 3f;
            Transform parentEnd = FindSlotParent(slot, boards, root.transform);
            GameObject go = BuildBoard(board, slot + posOffset, layer, parentEnd, ropeLength, boardLength);
            boards[slot] = go.transform;
        }
        foreach (KeyValuePair<int, NewActorData> kv in data.actorsDic)
        {
            Transform parentEnd = FindSlotParent(kv.Key, boards, root.transform);
            GameObject go = BuildAnimal(kv.Value, kv.Key + posOffset, layer, parentEnd, isLeft);
            go.transform.SetParent(parentEnd, true);
        }
        return root;
    }

    private static int SlotDepth(int slot)
    {
        int depth = 0;
        int[] p;
        while (SlotParents.TryGetValue(slot, out p) && p[0] != 0)
        {
            depth++;
            slot = p[0];
        }
        return depth;
    }

    private static float LayerValue(float[] values, int depth, float fallback)
    {
        if (values == null || values.Length == 0)
        {
            return fallback;
        }
        return values[Mathf.Min(depth, values.Length - 1)];
    }

    // The board end a slot hangs from; a missing parent board passes the slot up to its own parent.
    private static Transform FindSlotParent(int slot, Dictionary<int, Transform> boards, Transform root)
    {
        int[] p;
        int end = 0;
        while (SlotParents.TryGetValue(slot, out p))
        {
            if (end == 0)
            {
                end = p[1];
            }
            Transform board;
            if (p[0] != 0 && boards.TryGetValue(p[0], out board))
            {
                return board.Find(end < 0 ? "woodL" : (end > 0 ? "woodR" : "woodM"));
            }
            slot = p[0];
        }
        return root;
    }

    // A tree piece carrying the component class it is named after. Pieces are made as plain
    // objects, not from placeholders: the pieces tell each other's kinds by GetComponent, which a
    // placeholder would answer by adding the component.
    private static GameObject LoadPiece(string className)
    {
        GameObject go = new GameObject(className);
        go.AddComponent(Type.GetType(className));
        return go;
    }

    /// <summary>
    /// A board: the rope (with its "up" end held by hangFrom), the knot (woodM) turning on the
    /// rope's end and holding woodL and woodR, and the two counterweights.
    /// </summary>
    private GameObject BuildBoard(NewBoardData data, int posID, int layer, Transform hangFrom, float ropeLength, float boardLength)
    {
        // Boards hang from the inner part of a board half, animals from its outer end.
        Vector3 top = hangFrom.position - EndDirection(hangFrom) * 1.5f;
        GameObject board = LoadPiece("BoardMassManage");
        board.name = "Board_" + posID;
        board.layer = layer;
        ObjIndex index = GetOrAdd<ObjIndex>(board);
        index.typeID = data.TypeID;
        index.posID = posID;
        Vector3 center = top + Vector3.down * ropeLength;
        board.transform.position = center;
        board.transform.SetParent(hangFrom, true);

        GameObject rope = LoadPiece("StringATKAndDamage");
        rope.name = "rope";
        rope.layer = layer;
        rope.transform.position = top + Vector3.down * (ropeLength / 2f);
        rope.transform.SetParent(board.transform, true);
        ObjIndex ropeIndex = GetOrAdd<ObjIndex>(rope);
        ropeIndex.typeID = data.TypeID;
        ropeIndex.posID = posID + ROPE_POS_OFFSET;
        StringATKAndDamage ropeAtk = GetOrAdd<StringATKAndDamage>(rope);
        ropeAtk.ATKID = ropeIndex.posID;
        ropeAtk.Level = data.Level;
        ropeAtk.bonePos = rope.transform;
        ropeAtk._damageSprite = LoadSprites(ropeAtk._damageSprite, "rope_" + data.TypeID);
        AddBody(rope, new Vector2(0.3f, ropeLength), false);
        // The rope's flags from top to bottom (its bones follow them), then its display at child
        // 4, where the highlight looks for it, then the "up" end.
        Transform[] flags = new Transform[4];
        for (int i = 0; i < flags.Length; i++)
        {
            flags[i] = FindOrMake(rope.transform, "flag" + i, top + Vector3.down * (ropeLength * i / 3f), layer);
        }
        ropeAtk.bonePosFlags = flags;
        GameObject display = UnityEngine.Object.Instantiate(Resources.Load("RopeDisplayPrefab"), rope.transform.position, Quaternion.identity) as GameObject;
        if (display != null)
        {
            display.name = "0";
            display.layer = layer;
            display.transform.SetParent(rope.transform, true);
            ropeAtk._currentDisplayGameObj = display;
        }
        GameObject up = FindOrMake(rope.transform, "up", top, layer).gameObject;
        // The rope's middle, where its HP bar and the shots aimed at it go (GetBodyTrans).
        FindOrMake(rope.transform, "mid", rope.transform.position, layer);
        AddBody(up, new Vector2(0.3f, 0.3f), false);
        ropeAtk._hangTrans = hangFrom;
        HingeJoint2D hold = hangFrom.gameObject.AddComponent<HingeJoint2D>();
        hold.connectedBody = up.GetComponent<Rigidbody2D>();

        BoardMassManage mass = GetOrAdd<BoardMassManage>(board);
        mass._mid = BuildWood(board, "woodM", center, layer, data, true);
        mass._left = BuildWood(board, "woodL", center + Vector3.left * (boardLength / 4f), layer, data, false);
        mass._right = BuildWood(board, "woodR", center + Vector3.right * (boardLength / 4f), layer, data, false);
        mass._leftmassObj = BuildMass(board, "massL", center + Vector3.left * (boardLength / 2f), layer);
        mass._rightmassObj = BuildMass(board, "massR", center + Vector3.right * (boardLength / 2f), layer);

        // The knot turns on the rope and holds both halves; each half turns on the knot.
        Rigidbody2D mid = mass._mid.GetComponent<Rigidbody2D>();
        mass._mid.gameObject.AddComponent<HingeJoint2D>().connectedBody = rope.GetComponent<Rigidbody2D>();
        mass._mid.gameObject.AddComponent<FixedJoint2D>().connectedBody = mass._left.GetComponent<Rigidbody2D>();
        mass._mid.gameObject.AddComponent<FixedJoint2D>().connectedBody = mass._right.GetComponent<Rigidbody2D>();
        mass._left.gameObject.AddComponent<HingeJoint2D>().connectedBody = mid;
        mass._right.gameObject.AddComponent<HingeJoint2D>().connectedBody = mid;
        return board;
    }

    private Transform BuildWood(GameObject board, string name, Vector3 pos, int layer, NewBoardData data, bool isKnot)
    {
        GameObject wood = LoadPiece(isKnot ? "knotATKAndDamage" : "BoardATKAndDamage");
        wood.name = name;
        wood.layer = layer;
        wood.transform.position = pos;
        wood.transform.SetParent(board.transform, true);
        int atkID = board.GetComponent<ObjIndex>().posID * 10 + (name == "woodL" ? 1 : (name == "woodR" ? 2 : 3));
        if (isKnot)
        {
            knotATKAndDamage knot = GetOrAdd<knotATKAndDamage>(wood);
            knot.ATKID = atkID;
            knot.Level = data.Level;
            knot._damageSprite = LoadSprites(knot._damageSprite, "knot_" + data.TypeID);
            GetOrAdd<SpriteRenderer>(wood);
            AddBody(wood, new Vector2(0.6f, 0.6f), true);
        }
        else
        {
            BoardATKAndDamage plank = GetOrAdd<BoardATKAndDamage>(wood);
            plank.ATKID = atkID;
            plank.Level = data.Level;
            plank._damageSprite = LoadSprites(plank._damageSprite, "board_" + data.TypeID);
            GetOrAdd<MeshFilter>(wood);
            GetOrAdd<MeshRenderer>(wood);
            GetOrAdd<Rigidbody2D>(wood).isKinematic = true;
            // RefreshBoard gives the outline from the board shape table.
            GetOrAdd<PolygonCollider2D>(wood);
        }
        return wood.transform;
    }

    // The four wear stages of a piece (placeholders named after the piece's icon).
    private static Sprite[] LoadSprites(Sprite[] current, string icon)
    {
        if (current != null && current.Length >= 4)
        {
            return current;
        }
        Sprite[] sprites = new Sprite[4];
        for (int i = 0; i < 4; i++)
        {
            sprites[i] = Resources.Load<Sprite>("Textures/Battle/" + icon + "_" + i);
        }
        return sprites;
    }

    private Transform BuildMass(GameObject board, string name, Vector3 pos, int layer)
    {
        GameObject mass = new GameObject(name);
        mass.layer = layer;
        mass.transform.position = pos;
        mass.transform.SetParent(board.transform, true);
        Rigidbody2D body = mass.AddComponent<Rigidbody2D>();
        body.isKinematic = true;
        body.mass = 0;
        return mass.transform;
    }

    private GameObject BuildAnimal(NewActorData data, int posID, int layer, Transform hangFrom, bool isLeft)
    {
        GameObject animal = LoadPiece("AnimalATKAndDamage");
        animal.name = "Animal_" + posID;
        animal.layer = layer;
        Vector3 hangPos = hangFrom.position + EndDirection(hangFrom) * 1.5f;
        animal.transform.position = hangPos + Vector3.down * 2f;
        ObjIndex index = GetOrAdd<ObjIndex>(animal);
        index.typeID = data.TypeID;
        index.posID = posID;
        AnimalATKAndDamage atk = GetOrAdd<AnimalATKAndDamage>(animal);
        atk.ATKID = posID;
        atk.Level = data.Level;

        Transform body = FindOrMake(animal.transform, "monkeyBody", animal.transform.position, layer);
        AddBody(body.gameObject, new Vector2(1.6f, 1.6f), true);
        Transform armLong = FindOrMake(body, "arm_long", body.position, layer);
        FindOrMake(armLong, "arm_long", body.position, layer).gameObject.SetActive(false);
        FindOrMake(body, "Triangle", body.position, layer).gameObject.SetActive(false);
        Vector3 handDir = isLeft ? Vector3.right : Vector3.left;
        Transform armShot = FindOrMake(animal.transform, "arm_shot", body.position + handDir, layer);
        // The shooting hand holds its string (a body) but takes no hits: after a shot the local release leaves it on
        // the body's layer and a played-back one on arm_hang's, so a collider would be hit on one machine only.
        GetOrAdd<Rigidbody2D>(armShot.gameObject).isKinematic = true;
        Transform armHang = FindOrMake(animal.transform, "arm_hang", hangPos, layer);
        AddBody(armHang.gameObject, new Vector2(0.3f, 0.3f), true);
        // The hanging arm's sprite carries the animal's alpha (the face follows it; a Bella stage's face re-cuts it).
        GetOrAdd<SpriteRenderer>(armHang.gameObject).sprite = Resources.Load<Sprite>("Textures/Battle/arm_hang");

        // The board end holds the animal by its hanging arm.
        atk._hangTrans = hangFrom;
        HingeJoint2D hang = hangFrom.gameObject.AddComponent<HingeJoint2D>();
        hang.connectedBody = armHang.GetComponent<Rigidbody2D>();

        atk._weapon = GetWeaponPrefab(data.TypeID);
        // Awake looked for the body parts before they were made.
        atk.Awake();
        return animal;
    }

    private static Vector3 EndDirection(Transform boardEnd)
    {
        if (boardEnd.name == "woodL")
        {
            return Vector3.left;
        }
        return boardEnd.name == "woodR" ? Vector3.right : Vector3.zero;
    }

    private static Transform FindOrMake(Transform parent, string name, Vector3 pos, int layer)
    {
        Transform t = parent.Find(name);
        if (t == null)
        {
            t = new GameObject(name).transform;
            t.SetParent(parent, false);
        }
        t.position = pos;
        t.gameObject.layer = layer;
        return t;
    }

    // Tree pieces keep their place (kinematic): the joints that hold them are data here.
    private static void AddBody(GameObject go, Vector2 size, bool round)
    {
        Rigidbody2D body = GetOrAdd<Rigidbody2D>(go);
        body.isKinematic = true;
        if (round)
        {
            GetOrAdd<CircleCollider2D>(go).radius = size.x / 2f;
        }
        else
        {
            GetOrAdd<BoxCollider2D>(go).size = size;
        }
    }

    private static T GetOrAdd<T>(GameObject go) where T : Component
    {
        T c = go.GetComponent<T>();
        if (c == null)
        {
            c = go.AddComponent<T>();
        }
        return c;
    }

    /// <summary>
    /// The weapon prefab an animal throws: its class from the weapon id, its id and damage type
    /// set on a per-id copy kept under an inactive holder (AttackManage instantiates it).
    /// </summary>
    public GameObject GetWeaponPrefab(int animalTypeID)
    {
        int typeID = animalTypeID % 10000 + 10000;
        int weaponID = 1;
        if (TableAnimals.Instance.GetMap().ContainsKey((uint)typeID))
        {
            weaponID = TableAnimals.Instance.GetData(typeID).weapon_id;
        }
        GameObject prefab;
        if (_weaponPrefabs.TryGetValue(weaponID, out prefab) && prefab != null)
        {
            return prefab;
        }
        if (_weaponTemplates == null)
        {
            _weaponTemplates = new GameObject("WeaponPrefabs");
            _weaponTemplates.SetActive(false);
        }
        string className;
        if (!WeaponClassNames.TryGetValue(weaponID, out className))
        {
            className = "Stone";
        }
        string prefabName = char.ToLowerInvariant(className[0]) + className.Substring(1);
        prefab = (GameObject)Instantiate(Resources.Load<GameObject>("Prefabs/Weapons/" + prefabName));
        prefab.name = prefabName + "_" + weaponID;
        prefab.transform.SetParent(_weaponTemplates.transform, false);
        Weapon weapon = prefab.GetComponent<Weapon>();
        if (weapon != null)
        {
            weapon.WeaponID = weaponID;
            if (weapon._weaponATN == null)
            {
                weapon._weaponATN = new WeaponATN();
            }
            weapon._damageType = Enum.IsDefined(typeof(DamageType), weaponID) ? (DamageType)weaponID : DamageType.石头;
            if (TableWeapons.Instance.GetMap().ContainsKey((uint)weaponID))
            {
                weapon._destoryTime = TableWeapons.Instance.GetData(weaponID).destory_time;
            }
        }
        GetOrAdd<Rigidbody2D>(prefab);
        // A weapon that takes its hits only as triggers flies through what it hits (its prefab's collider is a trigger).
        GetOrAdd<CircleCollider2D>(prefab).isTrigger = weapon != null && weapon.GetType().GetMethod("OnCollisionEnter2D").DeclaringType == typeof(Weapon);
        _weaponPrefabs[weaponID] = prefab;
        return prefab;
    }

    /// <summary>
    /// Fills the side lists from the tree and sets every piece's HP (FindParent before Init, which
    /// reads the layer).
    /// </summary>
    private void InitPieces(GameObject root)
    {
        bool isLeft = root == _leftRoot;
        List<GameObject> list = isLeft ? _leftList : _rightList;
        List<GameObject> animals = isLeft ? _leftAnimalList : _rightAnimalList;
        foreach (ObjIndex index in root.GetComponentsInChildren<ObjIndex>(true))
        {
            list.Add(index.gameObject);
            if (index.GetComponent<AnimalATKAndDamage>())
            {
                animals.Add(index.gameObject);
            }
        }
        ATKAndDamage[] pieces = root.GetComponentsInChildren<ATKAndDamage>(true);
        foreach (ATKAndDamage atk in pieces)
        {
            atk._layer = 0;
            atk.FindParent();
        }
        foreach (ATKAndDamage atk in pieces)
        {
            atk.isInBattle = true;
            atk.Init();
        }
    }
    #endregion

    #region TURN LOOP
    /// <summary>
    /// The opening is over (the camera calls this every frame once its sweep ends, so only the
    /// first call counts): the first turn begins once the match may start.
    /// </summary>
    public void OnGameStart()
    {
        if (_gameState != GameState.Null && _gameState != GameState.PlayingStartAnimation && _gameState != GameState.PlayingPvPBattleInfo)
        {
            return;
        }
        if (!_canStartGame)
        {
            // Against a player: bind the battle connection and accept the battle (1000, 1014); the
            // server's 1014 once both accepted sets _canStartGame.
            NetManager.Instance.RefreshSession();
            GameState = GameState.WaitingForEmReady;
            return;
        }
        StartTurn(0);
    }

    private void StartTurn(int turn)
    {
        Turns = turn;
        ResetRoundFlags();
        CurrentWeapon = null;
        // A copy of the other player's shot still flying when the server turns (PvP) is gone: its sync set the field.
        foreach (Weapon w in Array.FindAll(FindObjectsOfType<Weapon>(), IsFlying))
        {
            Destroy(w.gameObject);
        }
        CurrentTurnSumDamage = 0;
        _currentTurnKills.Clear();
        // A rabbit's death counts for the turn after it; then it is forgotten.
        if (_ThisTurnTuZiDeathState == _tuZiStateAtTurnStart)
        {
            _ThisTurnTuZiDeathState = 0;
        }
        _tuZiStateAtTurnStart = _ThisTurnTuZiDeathState;
        canAttack = true;
        _juJiAtTurnStart = LeftPlays ? _leftJuJiTimes : _rightJuJiTimes;
        bool aiTurn = IsAITurn();
        _inputTimer = aiTurn ? AI_TURN_TIME : TURN_TIME;
        SystemBasis<AITacticManager>.Instance.ResetAttacker();
        if (AttackManage.Instance != null)
        {
            AttackManage.Instance.hasAttack = false;
            AttackManage.Instance.startDragTime = aiTurn ? 1f : 0f;
        }
        if (_forceNotInsProp > 0)
        {
            _forceNotInsProp--;
        }
        ScheduleProp();
        LocalAIManager.getInstance().StartTurn(aiTurn ? LocalAIManager.TurnType.AI : LocalAIManager.TurnType.Player, aiTurn ? TURN_TIME - AI_TURN_TIME : -1);
        Debug.Log(string.Format("[Battle] turn {0}: {1} side ({2}), alive {3}:{4}", Turns, LeftPlays ? "left" : "right", aiTurn ? "AI" : "player", LeftAliveAnimalCount, RightAliveAnimalCount));
        GameState = LeftPlays ? GameState.WaitingForLeftInput : GameState.WaitingForRightInput;
    }

    // The AI's side: the right one when the player is at the left, in battles against the AI and
    // in stages.
    private bool IsAITurn()
    {
        if (GameConfige._isPVP && !GameConfige._isPlayWithAI)
        {
            return false;
        }
        bool aiAtRight = !GameConfige._isPVP || GameConfige._isPlayWithAIAtLeft;
        return aiAtRight ? !LeftPlays : LeftPlays;
    }

    public void Update()
    {
        if (bInitAnimalFace)
        {
            bInitAnimalFace = false;
            InitAnimalFaces();
        }
        if (_gameState == GameState.Pause || _gameState == GameState.Null)
        {
            return;
        }
        UpdatePropTimer();
        switch (_gameState)
        {
            case GameState.WaitingForEmReady:
                if (_canStartGame)
                {
                    StartTurn(0);
                }
                break;
            case GameState.WaitingForLeftInput:
            case GameState.WaitingForRightInput:
                UpdateWaitForInput();
                break;
            case GameState.LeftPullingStone:
            case GameState.RightPullingStone:
                // A shot being pulled still runs out of time.
                _inputTimer -= Time.deltaTime;
                if (_inputTimer <= 0)
                {
                    AttackManage.Instance.SystemCancelAttack();
                    GoToDamageAccount();
                }
                break;
            case GameState.StoneFlying:
                UpdateStoneFlying();
                break;
            case GameState.DamageAccount:
                UpdateDamageAccount();
                break;
            case GameState.CheckGotoNextTurn:
                UpdateCheckGotoNextTurn();
                break;
            default:
                UpdateCameraFallback();
                break;
        }
    }

    // The camera ends the opening, the laugh, the prop transitions and the end shot; these limits
    // move the battle on should it not.
    private void UpdateCameraFallback()
    {
        _stateTimer += Time.deltaTime;
        if (_stateTimer < 10f)
        {
            return;
        }
        _stateTimer = 0;
        switch (_gameState)
        {
            case GameState.PlayingStartAnimation:
            case GameState.PlayingPvPBattleInfo:
                OnGameStart();
                break;
            case GameState.AnimalsLaugh:
                GameState = GameState.StoneFlying;
                break;
            case GameState.FireRainTransition:
            case GameState.InvisiableTransition:
                CheckPropWhenCamLookAt();
                break;
            case GameState.Victory:
            case GameState.GameOver:
                // The server did not answer the result in time.
                OnResultSent(null);
                break;
            case GameState.FormationDestory:
                bool localIsLeft = GameConfige._isPlayWithAI || !GameConfige._isPVP ? GameConfige._isPlayWithAIAtLeft : GameConfige._isClient;
                FinishBattle(isLeftWinGame == localIsLeft);
                break;
        }
    }

    private void UpdateWaitForInput()
    {
        _inputTimer -= Time.deltaTime;
        if (_inputTimer <= 0)
        {
            // Time is up: the side passes its turn.
            Debug.Log(string.Format("[Battle] turn {0}: time is up", Turns));
            canAttack = false;
            AttackManage.Instance.SystemCancelAttack();
            GoToDamageAccount();
        }
    }

    private void UpdateStoneFlying()
    {
        _stateTimer += Time.deltaTime;
        // Weapons fallen below the field (the scene's bounds) are gone.
        foreach (Weapon w in FindObjectsOfType<Weapon>())
        {
            if (w.transform.position.y < FIELD_FLOOR_Y)
            {
                Destroy(w.gameObject);
                if (w.gameObject == CurrentWeapon)
                {
                    CurrentWeapon = null;
                }
            }
        }
        bool flying = CurrentWeapon != null || FindObjectsOfType<Weapon>().Length > 0 && HasFlyingWeapon();
        if (flying && _stateTimer < MAX_FLY_TIME)
        {
            _settleTimer = 0;
            return;
        }
        // A miss makes the other side laugh once before the turn is settled.
        if (!_isWeaponAttackedSth && CanAnimalsLaugh && !_laughed)
        {
            _laughed = true;
            List<GameObject> laughers = LeftPlays ? _rightAnimalList : _leftAnimalList;
            foreach (GameObject go in laughers)
            {
                AnimalATKAndDamage animal = go.GetComponent<AnimalATKAndDamage>();
                if (animal != null && animal.Hp > 0 && animal._face != null && animal.Canlaugh)
                {
                    animal._face.Laugh(animal.LaughAudioID);
                }
            }
            GameState = GameState.AnimalsLaugh;
            return;
        }
        _settleTimer += Time.deltaTime;
        if (_settleTimer >= SETTLE_TIME)
        {
            GoToDamageAccount();
        }
    }

    private bool HasFlyingWeapon()
    {
        return Array.Exists(FindObjectsOfType<Weapon>(), IsFlying);
    }

    // A shot in flight (not a weapon template).
    private bool IsFlying(Weapon w)
    {
        return w.weaponState == WeaponState.Flying && w.transform.root != WeaponHolder;
    }

    private Transform WeaponHolder
    {
        get { return _weaponTemplates != null ? _weaponTemplates.transform : null; }
    }

    private void GoToDamageAccount()
    {
        _stateTimer = 0;
        GameState = GameState.DamageAccount;
    }

    /// <summary>
    /// Settles the turn once: transitions for the props taken this round, the kill count, the end
    /// check, the sync of the turn's result, and the buffs and healing of the side to play next.
    /// </summary>
    private void UpdateDamageAccount()
    {
        if (_turnAccounted)
        {
            return;
        }
        _turnAccounted = true;
        CurrentWeapon = null;
        SetCheckMass();
        if (CurrentTurnSumDamage != 0 || _currentTurnKills.Count > 0)
        {
            Debug.Log(string.Format("[Battle] turn {0}: damage {1:0.#}, kills {2}, alive {3}:{4}", Turns, CurrentTurnSumDamage, _currentTurnKills.Count, LeftAliveAnimalCount, RightAliveAnimalCount));
        }
        if (GameConfige._isPVP && !GameConfige.isReplay && IsLocalTurn())
        {
            NetSync.Instance.SendSyncOnAttackOver();
        }
        // A replayed turn ends in the state its battle recorded (key 2), applied as that turn's receiver applied it.
        Dictionary<int, string> record;
        if (GameConfige.isReplay && PlayerData.Instance._rePlayBattleDataDic.TryGetValue(Turns, out record) && record.ContainsKey(2))
        {
            bool isClient = GameConfige._isClient;
            GameConfige._isClient = !LeftPlays;
            string[] state = record[2].Split('&');
            NetSync.Instance.AttackOverNetSet(state[0], state[1]);
            GameConfige._isClient = isClient;
        }
        if (CheckGameEnd())
        {
            return;
        }
        // A replay whose recorded turns ran out without an end ends there.
        if (GameConfige.isReplay && Turns >= PlayerData.Instance._rePlayBattleDataDic.Keys.DefaultIfEmpty().Max())
        {
            OnBattleFinish(LeftAliveAnimalCount > RightAliveAnimalCount);
            return;
        }
        if (_getFireRainThisRound)
        {
            GameState = GameState.FireRainTransition;
            return;
        }
        if (_getInvisibleThisRound)
        {
            GameState = GameState.InvisiableTransition;
            return;
        }
        GameState = GameState.CheckGotoNextTurn;
        _canGoToNextTurn = !(GameConfige._isPVP && !GameConfige._isPlayWithAI && !GameConfige.isReplay);
        _nextGoToTurn = _getOneMoreTurnThisRound ? Turns + 2 : Turns + 1;
    }

    // The side that the local client plays (or runs the AI for) is on turn.
    private bool IsLocalTurn()
    {
        if (GameConfige._isPlayWithAI)
        {
            return true;
        }
        return LeftPlays == GameConfige._isClient;
    }

    /// <summary>
    /// The camera has shown the fire rain or the invisibility: the turn goes on.
    /// </summary>
    public void CheckPropWhenCamLookAt()
    {
        if (_gameState != GameState.FireRainTransition && _gameState != GameState.InvisiableTransition)
        {
            return;
        }
        if (_gameState == GameState.FireRainTransition)
        {
            _getFireRainThisRound = false;
        }
        else
        {
            _getInvisibleThisRound = false;
        }
        if (CheckGameEnd())
        {
            return;
        }
        _nextGoToTurn = _getOneMoreTurnThisRound ? Turns + 2 : Turns + 1;
        _canGoToNextTurn = !(GameConfige._isPVP && !GameConfige._isPlayWithAI && !GameConfige.isReplay);
        GameState = GameState.CheckGotoNextTurn;
    }

    private void UpdateCheckGotoNextTurn()
    {
        if (!_canGoToNextTurn)
        {
            return;
        }
        _canGoToNextTurn = false;
        if (CheckGameEnd())
        {
            return;
        }
        int next = _nextGoToTurn > Turns ? _nextGoToTurn : Turns + 1;
        // The side that played heals (the turn's healing, and the healing prop); the side to play
        // feels its buffs, which the camera shows one by one.
        ForEachPiece(LeftPlays ? _leftRoot : _rightRoot, atk => atk.RecoverHpWhenTurnsOver(_getRecoverHpPropThisRound));
        ForEachPiece(next % 2 == 0 ? _leftRoot : _rightRoot, atk => atk.CheckContinueDamage());
        // A sniper charge is spent by each shot after the one that took it.
        if (LeftPlays && _juJiAtTurnStart > 0 && _leftJuJiTimes > 0)
        {
            _leftJuJiTimes--;
        }
        else if (!LeftPlays && _juJiAtTurnStart > 0 && _rightJuJiTimes > 0)
        {
            _rightJuJiTimes--;
        }
        StartTurn(next);
    }

    private static GameObject KeepTemplate(GameObject root)
    {
        root.SetActive(false);
        GameObject template = Instantiate(root);
        root.SetActive(true);
        return template;
    }

    private static void ForEachPiece(GameObject root, Action<ATKAndDamage> action)
    {
        if (root == null)
        {
            return;
        }
        foreach (ATKAndDamage atk in root.GetComponentsInChildren<ATKAndDamage>())
        {
            if (atk.Hp > 0)
            {
                action(atk);
            }
        }
    }

    // The turn ends the battle when a side has no animal left.
    private bool CheckGameEnd()
    {
        int left = LeftAliveAnimalCount;
        int right = RightAliveAnimalCount;
        if (left > 0 && right > 0)
        {
            return false;
        }
        isLeftWinGame = left > 0;
        Debug.Log(string.Format("[Battle] turn {0}: {1} side wins ({2}:{3})", Turns, isLeftWinGame ? "left" : "right", left, right));
        GameState = GameState.FormationDestory;
        return true;
    }

    /// <summary>
    /// The server's word on the result: isLeftWin is the winning side.
    /// </summary>
    public void OnBattleFinish(bool isLeftWin)
    {
        if (_battleFinished)
        {
            return;
        }
        isLeftWinGame = isLeftWin;
        GameState = GameState.FormationDestory;
    }

    /// <summary>
    /// The opponent left the match: the local side wins.
    /// </summary>
    public void EnemyRun()
    {
        if (_battleFinished)
        {
            return;
        }
        Debug.Log("[Battle] the opponent ran away");
        bool localIsLeft = GameConfige._isPlayWithAI ? GameConfige._isPlayWithAIAtLeft : GameConfige._isClient;
        OnBattleFinish(localIsLeft);
    }

    /// <summary>
    /// A replayed or remote turn had nothing to play: the turn passes.
    /// </summary>
    public void ClientTurnOver()
    {
        if (_gameState != GameState.WaitingForLeftInput && _gameState != GameState.WaitingForRightInput
            && _gameState != GameState.LeftPullingStone && _gameState != GameState.RightPullingStone)
        {
            return;
        }
        AttackManage.Instance.SystemCancelAttack();
        GoToDamageAccount();
    }

    public void CheckBalloonGameOver()
    {
        if (_currentballoonLose >= 3 && !_battleFinished)
        {
            OnBattleFinish(false);
        }
    }

    public void OnVictory()
    {
        FinishBattle(true);
    }

    public void OnGameOver()
    {
        FinishBattle(false);
    }

    // Runs once: the result and the statistics go to the server, then back to the main scene.
    private void FinishBattle(bool won)
    {
        if (_battleFinished)
        {
            return;
        }
        _battleFinished = true;
        GameState = won ? GameState.Victory : GameState.GameOver;
        Debug.Log(string.Format("[Battle] battle over after {0} turns: {1}", Turns + 1, won ? "victory" : "defeat"));
        LocalAIManager.getInstance().GameOver();
        int localKills = (GameConfige._isPlayWithAI ? GameConfige._isPlayWithAIAtLeft : GameConfige._isClient) ? _leftKills : _rightKills;
        if (GameConfige._isPVP && !GameConfige.isReplay)
        {
            Util.RecodeReplayData();
            NetManager.Instance.SendBattleStatistics(BuildStatistics(won), GameConfige._isPlayWithAI);
            NetManager.Instance.SendBattleResult(won, won ? 100 + 10 * localKills : 20, 0, string.Empty, string.Empty, won ? 20 : 5, OnResultSent);
            ReportProgress(won, localKills);
            if (GameConfige.BattleKey == ChallengeManager.Instance.ChallengeId)
            {
                new ChallengeService().OnBattleFinished(ChallengeManager.Instance.ChallengeId, won ? ChallengeBattle.Result.Success : ChallengeBattle.Result.Failed);
            }
        }
        else if (GameConfige._gameType == GameType.Stage_tree)
        {
            // A stage's end: its score (none when lost), exp and money, then the stages as the server keeps them.
            NetManager.Instance.RequestStageEnd(GameConfige.stageID, won ? 100 + 10 * localKills : 0, won ? 20 : 5, won ? 100 + 10 * localKills : 20, r => NetManager.Instance.RequestStages(OnResultSent));
        }
        else
        {
            OnResultSent(null);
        }
    }

    // What the local side did, by the mission types, to the missions and the achievements.
    private void ReportProgress(bool won, int kills)
    {
        bool localIsLeft = GameConfige._isPlayWithAI ? GameConfige._isPlayWithAIAtLeft : GameConfige._isClient;
        Dictionary<ObjType, int> broken = localIsLeft ? rightBattleEventCountsDic : leftBattleEventCountsDic;
        int ropes, boards, knots;
        broken.TryGetValue(ObjType.Rope, out ropes);
        broken.TryGetValue(ObjType.Board, out boards);
        broken.TryGetValue(ObjType.Knot, out knots);
        Report(MissionType.完成战斗, 1);
        Report(MissionType.获得胜利, won ? 1 : 0);
        Report(MissionType.N回合内获得一次胜利, won ? 1 : 0, Turns + 1);
        Report(MissionType.完成绳子破坏, ropes);
        Report(MissionType.完成棍子破坏, boards);
        Report(MissionType.完成绳结破坏, knots);
        Report(MissionType.一局完成N次绳子破坏, ropes > 0 ? 1 : 0, ropes);
        Report(MissionType.一局完成N次棍子破坏, boards > 0 ? 1 : 0, boards);
        Report(MissionType.一局完成N次绳结破坏, knots > 0 ? 1 : 0, knots);
        Report(MissionType.打掉动物, kills);
        Report(MissionType.拾取道具, GetPropCounts);
        Report(MissionType.在一局中拾取N个道具, GetPropCounts > 0 ? 1 : 0, GetPropCounts);
        Report(MissionType.一局使用N种动物攻击, animalAttackDic.Count > 0 ? 1 : 0, animalAttackDic.Count);
        foreach (int animal in animalAttackDic.Keys)
        {
            Report(MissionType.使用动物获得胜利, won ? 1 : 0, animal);
        }
    }

    private static void Report(MissionType type, int count, int analysisID = 0)
    {
        if (count > 0)
        {
            SystemBasis<MissionManager>.Instance.CheckSendMassage(type, count, analysisID);
            SystemBasis<AchievementManager>.Instance.CheckSendMassage((AchievementType)type, count, analysisID);
        }
    }

    private string BuildStatistics(bool won)
    {
        List<string> parts = new List<string>();
        parts.Add("win:" + (won ? 1 : 0));
        parts.Add("turns:" + (Turns + 1));
        foreach (KeyValuePair<int, int> kv in animalAttackDic)
        {
            parts.Add(kv.Key + ":" + kv.Value);
        }
        return string.Join(",", parts.ToArray());
    }

    private void OnResultSent(ActionResult result)
    {
        if (_resultSent)
        {
            return;
        }
        _resultSent = true;
        AttackManage.Instance.SystemCancelAttack();
        SystemBasis<ParticleManager>.Instance.Clear();
        List<GameObject> animals = new List<GameObject>(_leftAnimalList);
        animals.AddRange(_rightAnimalList);
        foreach (GameObject go in animals)
        {
            AnimalATKAndDamage animal = go != null ? go.GetComponent<AnimalATKAndDamage>() : null;
            if (animal != null && animal._face != null)
            {
                Destroy(animal._face.gameObject);
            }
        }
        foreach (GameObject go in new GameObject[] { _leftRoot, _rightRoot, _weaponTemplates })
        {
            if (go != null)
            {
                Destroy(go);
            }
        }
        foreach (GameObject prop in CurrentPropList)
        {
            if (prop != null)
            {
                Destroy(prop);
            }
        }
        CurrentPropList.Clear();
        _weaponPrefabs.Clear();
        Debug.Log("[Battle] back to the main scene");
        // A bullet time still running ends with the battle (the camera would set it again until the scene goes).
        CameraManager.Instance._bulletTime = -1;
        GameRoot.SetTimeScale(1f);
        new MainScene().Load();
    }
    #endregion

    #region QUERIES
    private static int CountAlive(List<GameObject> animals)
    {
        int count = 0;
        foreach (GameObject go in animals)
        {
            if (go == null)
            {
                continue;
            }
            ATKAndDamage atk = go.GetComponent<ATKAndDamage>();
            if (atk != null && atk.Hp > 0)
            {
                count++;
            }
        }
        return count;
    }

    public bool IsObjGetBuff(GameObject obj, BuffType type)
    {
        return GetBuffRest(obj, type) > 0;
    }

    /// <summary>
    /// Turns left on the object's buff of that type (0 when it has none).
    /// </summary>
    public int GetBuffRest(GameObject obj, BuffType type)
    {
        if (obj == null)
        {
            return 0;
        }
        ATKAndDamage atk = obj.GetComponent<ATKAndDamage>();
        if (atk == null)
        {
            return 0;
        }
        foreach (ContinueDamageInfo info in atk._continueDamageList)
        {
            if (info._buffType == (int)type && info._damageCounts > 0)
            {
                return info._damageCounts;
            }
        }
        return 0;
    }

    /// <summary>
    /// An animal may shoot when it lives and is neither frozen nor asleep.
    /// </summary>
    public bool CanAniamlAttack(GameObject obj)
    {
        if (obj == null)
        {
            return false;
        }
        AnimalATKAndDamage animal = obj.GetComponent<AnimalATKAndDamage>();
        if (animal == null || animal.Hp <= 0)
        {
            return false;
        }
        return !IsObjGetBuff(obj, BuffType.冰块) && !IsObjGetBuff(obj, BuffType.睡眠);
    }

    /// <summary>
    /// A rabbit killed last turn enrages its side: 1.5 times the attack for the side that lost it.
    /// </summary>
    public float GetTuZiATNCOE(bool isLeft, AnimalATKAndDamage attacker)
    {
        if ((isLeft && _ThisTurnTuZiDeathState == -1) || (!isLeft && _ThisTurnTuZiDeathState == 1))
        {
            return 1.5f;
        }
        return 1f;
    }

    public void AddCurrentTurnKill(AnimalATKAndDamage animal)
    {
        if (animal == null || _currentTurnKills.Contains(animal))
        {
            return;
        }
        _currentTurnKills.Add(animal);
        bool leftDied = _leftAnimalList.Contains(animal.gameObject);
        if (leftDied)
        {
            _rightKills++;
        }
        else
        {
            _leftKills++;
        }
        Debug.Log(string.Format("[Battle] turn {0}: {1} animal {2} ({3}) dies", Turns, leftDied ? "left" : "right", animal.GetObjRealID(), animal.GetComponent<ObjIndex>() != null ? animal.GetComponent<ObjIndex>().posID : 0));
    }
    #endregion

    #region BOARDS
    /// <summary>
    /// Rebalances every board after delay seconds (hits and deaths change the weights).
    /// </summary>
    public void SetCheckMass(float delay = 0f)
    {
        CancelInvoke("CheckMass");
        Invoke("CheckMass", delay);
    }

    private void CheckMass()
    {
        foreach (GameObject root in new GameObject[] { _leftRoot, _rightRoot })
        {
            if (root == null)
            {
                continue;
            }
            foreach (BoardMassManage board in root.GetComponentsInChildren<BoardMassManage>())
            {
                board.SetMass();
            }
        }
    }

    /// <summary>
    /// The local side's tree left the field: it is rebuilt from its formation with the pieces' HP
    /// and buffs kept.
    /// </summary>
    public void ReSetFormation()
    {
        bool isLeft = GameConfige._isPlayWithAI ? GameConfige._isPlayWithAIAtLeft : GameConfige._isClient;
        GameObject oldRoot = isLeft ? _leftRoot : _rightRoot;
        if (oldRoot == null)
        {
            return;
        }
        Dictionary<int, ATKAndDamage> old = new Dictionary<int, ATKAndDamage>();
        foreach (ATKAndDamage atk in oldRoot.GetComponentsInChildren<ATKAndDamage>(true))
        {
            old[atk.ATKID] = atk;
        }
        (isLeft ? _leftList : _rightList).Clear();
        (isLeft ? _leftAnimalList : _rightAnimalList).Clear();
        GameObject root = BuildSide(isLeft ? PlayerData.Instance.GetLeftFormationData() : PlayerData.Instance.GetRightFormationData(), isLeft);
        if (isLeft)
        {
            _leftRoot = root;
        }
        else
        {
            _rightRoot = root;
        }
        InitPieces(root);
        foreach (ATKAndDamage atk in root.GetComponentsInChildren<ATKAndDamage>(true))
        {
            ATKAndDamage before;
            if (old.TryGetValue(atk.ATKID, out before))
            {
                atk.Hp = before.Hp;
                atk._continueDamageList = before._continueDamageList;
                AnimalATKAndDamage a = before as AnimalATKAndDamage;
                if (a != null && a._face != null)
                {
                    Destroy(a._face.gameObject);
                }
            }
        }
        Destroy(oldRoot);
        bInitAnimalFace = true;
        SetCheckMass();
        Debug.Log("[Battle] formation reset: " + (isLeft ? "left" : "right"));
    }

    // Every living animal without a face gets one on the UI.
    private void InitAnimalFaces()
    {
        List<GameObject> all = new List<GameObject>(_leftAnimalList);
        all.AddRange(_rightAnimalList);
        foreach (GameObject go in all)
        {
            if (go == null)
            {
                continue;
            }
            AnimalATKAndDamage animal = go.GetComponent<AnimalATKAndDamage>();
            if (animal == null || animal._face != null)
            {
                continue;
            }
            int realID = animal.GetObjRealID();
            DataAnimalFace faceData = TableAnimalFace.Instance.GetMap().ContainsKey((uint)realID) ? TableAnimalFace.Instance.GetData(realID) : null;
            if (faceData == null)
            {
                continue;
            }
            GameObject face = SystemBasis<ResourceManager>.Instance.GetResource<GameObject>("Prefabs/Battle/AnimalFaces", true, ResPath.NULL);
            if (face == null)
            {
                continue;
            }
            face.name = "Face_" + go.name;
            face.transform.SetParent(SystemBasis<UIFactory>.Instance.root.transform, false);
            animal._face = face.GetComponent<AnimalFaces>();
            float hpPercent = (float)animal.InitialHp > 0 ? (float)animal.Hp / (float)animal.InitialHp : 1f;
            animal._face.InitAnimal(realID, (int)animal._layer, hpPercent, go.transform.Find("monkeyBody"), faceData);
            animal._face.IsEnemy(_rightAnimalList.Contains(go));
        }
    }
    #endregion

    #region PROPS
    /// <summary>
    /// Against the AI and in stages the client deals the props itself (the server does it between
    /// two players): every third turn, or when forced, one prop from TableProps appears a second
    /// into the turn, picked with the battle's shared digits.
    /// </summary>
    private void ScheduleProp()
    {
        if (GameConfige._isPVP && !GameConfige._isPlayWithAI || GameConfige.isReplay)
        {
            return;
        }
        if (_forceNotInsProp > 0 || CurrentPropList.Count > 0 || !(_forceInsProp || Turns % 3 == 2))
        {
            return;
        }
        List<uint> ids = new List<uint>(TableProps.Instance.GetMap().Keys);
        if (ids.Count == 0)
        {
            return;
        }
        ids.Sort();
        _forceInsProp = false;
        _propIDList.Clear();
        _propIDList.Add((int)ids[_laoShuStr[Turns % _laoShuStr.Length] % ids.Count]);
        _propTimer = 1f;
    }

    private void UpdatePropTimer()
    {
        if (_propTimer > 0)
        {
            _propTimer -= Time.deltaTime;
            if (_propTimer <= 0 && _propIDList.Count > 0 && CurrentPropList.Count == 0)
            {
                InstantiateProp(_propIDList[0], true);
            }
        }
    }

    /// <summary>
    /// Puts prop id (a TableProps row) over the middle of the field, where shots pass.
    /// showEffect plays its appearing effect.
    /// </summary>
    public GameObject InstantiateProp(int propID, bool showEffect)
    {
        GameObject prop = new GameObject("Prop_" + propID);
        PropItem item = GetOrAdd<PropItem>(prop);
        if (TableProps.Instance.GetMap().ContainsKey((uint)propID))
        {
            item.type = (PropType)TableProps.Instance.GetData(propID).type;
        }
        float y = ROOT_Y - 6f + (_laoShuStr[Turns % _laoShuStr.Length] % 10);
        prop.transform.position = new Vector3(GameDefines._centerLineX, y, 0);
        Rigidbody2D body = GetOrAdd<Rigidbody2D>(prop);
        body.isKinematic = true;
        CircleCollider2D circle = GetOrAdd<CircleCollider2D>(prop);
        circle.isTrigger = true;
        CurrentPropList.Add(prop);
        if (showEffect)
        {
            CreatePropEff(prop.transform, item.type);
        }
        Debug.Log(string.Format("[Battle] turn {0}: prop {1} ({2}) appears", Turns, propID, item.type));
        return prop;
    }

    /// <summary>
    /// The effect of a prop of that type at trans (TableParticle rows 200 + the type).
    /// </summary>
    public void CreatePropEff(Transform trans, PropType type)
    {
        if (trans == null || type == PropType.Null)
        {
            return;
        }
        SystemBasis<ParticleManager>.Instance.CreateParticleEffect(trans, 200 + (int)type);
    }
    #endregion

    #region ILocalAI
    public void cbSend(int i)
    {
        LocalAIManager.getInstance().onReceivePackage(i);
    }

    public void cbAI攻击()
    {
        AttackManage.Instance.AIAttackCallBack(true);
    }

    public void cb切回合()
    {
        ClientTurnOver();
    }

    public void cb网络异常()
    {
        EnemyRun();
    }

    public void cb出道具()
    {
        if (_forceNotInsProp <= 0 && _propIDList.Count > 0 && CurrentPropList.Count == 0)
        {
            InstantiateProp(_propIDList[0], true);
        }
    }
    #endregion
}
