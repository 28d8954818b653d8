/*
 * Runs the formation editor panel. Awake fills the tab and tree arrays by child path when the
 * inspector left them empty, then wires every click. Each opening registers the piece-combine
 * event, closes the detail frame, and refreshes the formation choice, tree, counts and level.
 * RefreshGoods fills the goods grid for currentSelecteType through GoodsRow, which reuses rows by
 * index. A row's detail button and a tree slot both lead to the detail frame, and OnClickBg clears
 * the picked slot and curDisplayInfo together. The helpers at the end count the player's boards
 * and animals of one type and level against the current formation, and SendFormation posts every
 * formation at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The panel half of the formation editor: its parts, its opening, the goods list of the current
/// tab, the detail frame, and the hotfix bridges the other half checks (null: hotfix off).
/// </summary>
internal partial class UI_MyroomNew : UIBasicPanel
{
    public enum SelecteType
    {
        /// <summary>
        /// Starts at 1, so Animals, Peieces and Boards follow as 2, 3 and 4.
        /// </summary>
        All = 1,
        Animals,
        Peieces,
        Boards,
    }

    public Transform _tFormationParent;
    public Transform _tTeamPower;
    public Transform _tTopLine;
    public Transform _tLine;
    public Transform _tLevel;
    public Transform _tGoodsGrid;
    public Transform _tGoodsPrefab;
    public Transform _tDetail;
    public Transform tBack;
    public Transform[] tSelects;
    public Transform[] _tTrees;
    public int[] treeMaplockArr = { 1, 3, 5 };

    private Transform _currentTree;
    private Transform _currentTreeSelect;
    /// <summary>
    /// The tree slot picked by the last tap. OnClickCanReplacedObj sets it and OnClickBg clears it.
    /// </summary>
    private GameObject _tempCanbeReplaceObj;
    private SelecteType currentSelecteType = SelecteType.All;
    /// <summary>
    /// While positive, Update counts it down by frame time. On the frame it reaches zero or below,
    /// the goods list scrolls back to drag amount 0, 0, and it stays idle until set again.
    /// </summary>
    private float resetDragAmountTimer;
    private bool _bMerge;
    private TreeInfo curDisplayInfo;

    private static XLua.DelegateBridge __Hotfix0_IsActorInFormation;
    private static XLua.DelegateBridge __Hotfix0_GetSortBoardDataList;
    private static XLua.DelegateBridge __Hotfix0_sortBoardList;
    private static XLua.DelegateBridge __Hotfix0_IsBoardInFormation;
    private static XLua.DelegateBridge __Hotfix0_GetSortActorTypeDataList;
    private static XLua.DelegateBridge __Hotfix0_sortActorTypeDataList;
    private static XLua.DelegateBridge __Hotfix0_RefreshFormationSelect;
    private static XLua.DelegateBridge __Hotfix0_OnClickSelecte;
    private static XLua.DelegateBridge __Hotfix0_RefreshOwnCounts;
    private static XLua.DelegateBridge __Hotfix0_OnClickChangeFormation;
    private static XLua.DelegateBridge __Hotfix0_CheckTreeAllowed;
    private static XLua.DelegateBridge __Hotfix0_OnClickNextFormation;
    private static XLua.DelegateBridge __Hotfix0_RefreshTree;
    private static XLua.DelegateBridge __Hotfix0_SetCanUpgradeActive;
    private static XLua.DelegateBridge __Hotfix0_RefreshLevel;
    private static XLua.DelegateBridge __Hotfix0_OnClickCombineHero;
    private static XLua.DelegateBridge __Hotfix0_EventPieceCombineSucc;
    private static XLua.DelegateBridge __Hotfix0_OnClickDisplayDetail_Goods;
    private static XLua.DelegateBridge __Hotfix0_OnClickDisplayDetail_CanBeReplacedObj;

    public UI_MyroomNew()
    {
        _resID = EUIResID.UIID_MyRoomNew;
    }

    public override void Awake()
    {
        base.Awake();
        // The tabs and the three trees are named by number in the prefab (tabs by SelecteType).
        if (tSelects.Length == 0)
        {
            // Four tabs, one for each SelecteType value.
            tSelects = new Transform[4];
            for (int i = 0; i < tSelects.Length; i++)
                tSelects[i] = transform.Find("FR_Selects/" + (i + 1));
        }
        if (_tTrees.Length == 0)
        {
            _tTrees = new Transform[3];
            for (int i = 0; i < _tTrees.Length; i++)
                _tTrees[i] = transform.Find("FR_Trees/" + (i + 1));
        }
        // All tabs share one handler, which receives the clicked tab's GameObject.
        for (int i = 0; i < tSelects.Length; i++)
            UIEventListener.Get(tSelects[i].gameObject).onClick = OnClickSelecte;
        UIEventListener.Get(tBack.gameObject).onClick = go => SystemBasis<UIFactory>.Instance.PopGamePanel(_resID);
        // Passing true includes inactive slots, so slots hidden at Awake still get the tap
        // handler.
        foreach (Transform tree in _tTrees)
            foreach (CanReplacedObj slot in tree.GetComponentsInChildren<CanReplacedObj>(true))
                UIEventListener.Get(slot.gameObject).onClick = OnClickCanReplacedObj;
        // The close button reuses OnClickBg, so closing also drops the picked slot, not only the
        // frame.
        UIEventListener.Get(_tDetail.Find("BT_Close").gameObject).onClick = OnClickBg;
    }

    public override void OnPanelOpen(UIPanelOpenParamter param)
    {
        base.OnPanelOpen(param);
        // Paired with the unregister in OnPanelClose, so each opening holds exactly one
        // registration.
        SystemBasis<EventManager>.Instance.RegisterEvent(EventID.EID_PieceCombineSucceed, EventPieceCombineSucc);
        // Clears the picked slot and detail left over from the previous opening before anything is
        // refreshed.
        OnClickBg(null);
        RefreshFormationSelect();
        RefreshTree();
        RefreshOwnCounts();
        RefreshLevel();
    }

    public override void OnPanelClose()
    {
        base.OnPanelClose();
        SystemBasis<EventManager>.Instance.UnregisterEvent(EventID.EID_PieceCombineSucceed, EventPieceCombineSucc);
    }

    public override void Update()
    {
        base.Update();
        if (resetDragAmountTimer > 0f)
        {
            resetDragAmountTimer -= Time.deltaTime;
            if (resetDragAmountTimer <= 0f)
                _tGoodsGrid.parent.GetComponent<UIScrollView>().SetDragAmount(0f, 0f, false);
        }
    }

    /// <summary>
    /// A tap on a tree slot picks it, and its detail shows.
    /// </summary>
    private void OnClickCanReplacedObj(GameObject go)
    {
        _tempCanbeReplaceObj = go;
        OnClickDisplayDetail_CanBeReplacedObj(go);
    }

    /// <summary>
    /// Drops the slot picked for replacing and closes the detail frame.
    /// </summary>
    private void OnClickBg(GameObject go)
    {
        _tempCanbeReplaceObj = null;
        curDisplayInfo = null;
        _tDetail.gameObject.SetActive(false);
    }

    /// <summary>
    /// One row a unit the player owns and has not placed, for the current tab: animals by type with
    /// the count not placed (types 20000 and up on the pieces tab), boards one a row. Rows are reused
    /// by index and named by type (the combine button reads it).
    /// </summary>
    private void RefreshGoods()
    {
        List<GoodsObj> goods = new List<GoodsObj>();
        // Counts the rows filled so far across both sections. Rows from this index onward are
        // hidden at the end.
        int index = 0;
        if (currentSelecteType == SelecteType.All || currentSelecteType == SelecteType.Animals || currentSelecteType == SelecteType.Peieces)
        {
            // Sorts a copy of the values, so the player's dictionary is left in its own order.
            List<NewActorTypeData> actorTypes = new List<NewActorTypeData>(PlayerData.Instance._newActorDic.Values);
            actorTypes.Sort(sortActorTypeDataList);
            foreach (NewActorTypeData actorType in actorTypes)
            {
                // Counts the actors of this type that IsActorInFormation reports as not placed.
                int free = actorType.actorDic.Values.Count(a => !IsActorInFormation(a.KeyID, a.TypeID));
                // A type is skipped when none are free, or when "pieces tab" and "type 20000 or
                // above" disagree. On the pieces tab only types 20000 and up pass. On All and
                // Animals only types below 20000 pass, so type 20005 is skipped on All (false !=
                // true).
                if (free == 0 || (currentSelecteType == SelecteType.Peieces) != (actorType.typeID >= 20000))
                    continue;
                // Types missing from TableAnimals are skipped before a row is taken, so the rows
                // stay contiguous.
                DataAnimals data = TableAnimals.Instance.GetData(actorType.typeID);
                if (data == null)
                    continue;
                Transform row = GoodsRow(index++);
                row.name = actorType.typeID.ToString();
                GoodsObj obj = row.GetComponent<GoodsObj>();
                obj.typeID = actorType.typeID;
                // An animal row stands for its whole type, so it carries no single actor's key,
                // unlike a board row.
                obj.keyID = string.Empty;
                obj.beReplacedType = actorType.typeID >= 20000 ? BeReplacedType.AnimalPieces : BeReplacedType.Animal;
                row.Find("SP_Icon").GetComponent<UISprite>().spriteName = data.icon;
                row.Find("LB_Num").GetComponent<UILabel>().text = free.ToString();
                // Language string 20482 is used as a format with the level as its one argument,
                // here the type's maxLevel.
                row.Find("FR_UnitLevel/LB_Level").GetComponent<UILabel>().text = string.Format(Util.GetLanguageStr(20482), actorType.maxLevel);
            }
        }
        if (currentSelecteType == SelecteType.All || currentSelecteType == SelecteType.Boards)
        {
            // Each board gets its own row with the count "1" and its own KeyID.
            foreach (NewBoardData board in GetSortBoardDataList())
            {
                DataBoards data = TableBoards.Instance.GetData(board.TypeID);
                Transform row = GoodsRow(index++);
                row.name = board.TypeID.ToString();
                GoodsObj obj = row.GetComponent<GoodsObj>();
                obj.typeID = board.TypeID;
                obj.keyID = board.KeyID;
                obj.beReplacedType = BeReplacedType.Board;
                row.Find("SP_Icon").GetComponent<UISprite>().spriteName = data.icon;
                row.Find("LB_Num").GetComponent<UILabel>().text = "1";
                row.Find("FR_UnitLevel/LB_Level").GetComponent<UILabel>().text = string.Format(Util.GetLanguageStr(20482), board.Level);
            }
        }
        // Leftover rows are hidden, not destroyed, so GoodsRow can reuse them. For example, 7 rows
        // before and 4 now leaves children 4 to 6 hidden.
        for (int i = index; i < _tGoodsGrid.childCount; i++)
            _tGoodsGrid.GetChild(i).gameObject.SetActive(false);
        // Lays the grid out again after rows were filled, added or hidden.
        _tGoodsGrid.GetComponent<UIGrid>().Reposition();
    }

    private Transform GoodsRow(int index)
    {
        // Reuses the child at this index when there is one; otherwise a copy of the prefab is
        // made.
        Transform row = index < _tGoodsGrid.childCount ? _tGoodsGrid.GetChild(index) : null;
        if (row == null)
        {
            row = UnityEngine.Object.Instantiate(_tGoodsPrefab.gameObject).transform;
            // Setting parent keeps the world scale, so the local scale is reset to one afterward.
            row.parent = _tGoodsGrid;
            row.localScale = Vector3.one;
        }
        // A reused row may have been hidden by an earlier refresh.
        row.gameObject.SetActive(true);
        // The handlers are assigned, not added, so refreshing many times never stacks duplicate
        // calls.
        UIEventListener.Get(row.Find("FR_Button/BT_Detail").gameObject).onClick = OnClickDisplayDetail_Goods;
        UIEventListener.Get(row.Find("FR_Button/BT_Combine").gameObject).onClick = OnClickCombineHero;
        return row;
    }

    /// <summary>
    /// The detail frame of one unit: its name, icon, level and how many of its type the player owns.
    /// </summary>
    private void DisplayDetail(BeReplacedType type, int typeID, string keyID)
    {
        _tDetail.gameObject.SetActive(true);
        if (type == BeReplacedType.Board)
        {
            DataBoards data = TableBoards.Instance.GetData(typeID);
            // Looks the board up by type and then by key. If either lookup fails, board is null
            // and the level shows as 1.
            NewBoardData board = PlayerData.Instance._newBoardDic.ContainsKey(typeID) && PlayerData.Instance._newBoardDic[typeID].boardDic.ContainsKey(keyID)
                ? PlayerData.Instance._newBoardDic[typeID].boardDic[keyID] : null;
            _tDetail.Find("LB_Name").GetComponent<UILabel>().text = Util.GetLanguageStr(data.name_id);
            _tDetail.Find("SP_Icon").GetComponent<UISprite>().spriteName = data.icon;
            _tDetail.Find("LB_Level").GetComponent<UILabel>().text = string.Format(Util.GetLanguageStr(20482), board == null ? 1 : board.Level);
            // The count is every board of the type the player owns, whether placed or not.
            _tDetail.Find("LB_Num").GetComponent<UILabel>().text = PlayerData.Instance._newBoardDic.ContainsKey(typeID) ? PlayerData.Instance._newBoardDic[typeID].boardDic.Count.ToString() : "0";
        }
        else
        {
            DataAnimals data = TableAnimals.Instance.GetData(typeID);
            // Null when the player owns no animal of this type. The frame then shows level 1 and
            // count "0".
            NewActorTypeData actorType = PlayerData.Instance._newActorDic.ContainsKey(typeID) ? PlayerData.Instance._newActorDic[typeID] : null;
            _tDetail.Find("LB_Name").GetComponent<UILabel>().text = Util.GetLanguageStr(data.name_id);
            _tDetail.Find("SP_Icon").GetComponent<UISprite>().spriteName = data.icon;
            _tDetail.Find("LB_Level").GetComponent<UILabel>().text = string.Format(Util.GetLanguageStr(20482), actorType == null ? 1 : actorType.maxLevel);
            // A pieces entry shows the type's nPiecesCount. Any other shows how many actors of the
            // type are owned.
            _tDetail.Find("LB_Num").GetComponent<UILabel>().text = actorType == null ? "0" : (type == BeReplacedType.AnimalPieces ? actorType.nPiecesCount : actorType.actorDic.Count).ToString();
        }
    }

    /// <summary>
    /// Shows or hides the level frames of the current tree's board slots (board true) or actor slots.
    /// </summary>
    private void SetTreeLevelActive(bool board, bool isActive)
    {
        // Map IDs count from 1, so map 1 uses the formation at index 0.
        FormationData formationData = PlayerData.Instance.playerFormationsList[PlayerData.Instance.playerSelectMapID - 1];
        // Without true, only active slots are visited.
        foreach (CanReplacedObj canReplacedObj in _currentTree.GetComponentsInChildren<CanReplacedObj>())
        {
            // Only slots whose posID is filled in the formation are changed; others keep their
            // state. A board's frame sits under the slot itself, while an actor's frame sits under
            // the slot's parent.
            if (board && formationData.boardsDic.ContainsKey(canReplacedObj.info.posID))
                canReplacedObj.transform.Find("FR_UnitLevel/SP_Select").gameObject.SetActive(isActive);
            else if (!board && formationData.actorsDic.ContainsKey(canReplacedObj.info.posID))
                canReplacedObj.transform.parent.Find("FR_UnitLevel/SP_Select").gameObject.SetActive(isActive);
        }
    }

    /// <summary>
    /// An animal's slot sprite at the size of its art, mirrored for the other side when flip.
    /// </summary>
    private void CheckSpriteSize(int typeID, Transform slot, bool flip)
    {
        UISprite sprite = slot.GetComponent<UISprite>();
        // Resizes the sprite to its art before the mirroring below.
        sprite.MakePixelPerfect();
        Vector3 scale = slot.localScale;
        // The magnitude is kept and only the sign follows flip, so calling this twice with the
        // same flip never turns the sprite back.
        scale.x = flip ? -Mathf.Abs(scale.x) : Mathf.Abs(scale.x);
        slot.localScale = scale;
    }

    /// <summary>
    /// Sends the player's formations, the selected map and its power (2003).
    /// </summary>
    private void SendFormation()
    {
        // Three strings are always sent. A formation missing from the list goes as an empty
        // string, so a list of 2 sends an empty third.
        string[] strs = new string[3];
        for (int i = 0; i < strs.Length; i++)
            strs[i] = i < PlayerData.Instance.playerFormationsList.Count ? Util.GetFormationToJson(PlayerData.Instance.playerFormationsList[i]) : string.Empty;
        NetManager.Instance.ChangeFormation(strs[0], strs[1], strs[2], PlayerData.Instance.playerSelectMapID, PlayerData.Instance.GetPlayerPower());
    }

    /// <summary>
    /// The boards of a type at a level that the player owns.
    /// </summary>
    private List<NewBoardData> GetLevelBoardList(int typeID, int level)
    {
        // Returns an empty list, never null, when the type is not owned.
        List<NewBoardData> list = new List<NewBoardData>();
        if (PlayerData.Instance._newBoardDic.ContainsKey(typeID))
        {
            foreach (NewBoardData board in PlayerData.Instance._newBoardDic[typeID].boardDic.Values)
            {
                if (board.Level == level)
                    list.Add(board);
            }
        }
        return list;
    }

    private List<NewBoardData> GetLevelBoardListUsingInCurFormation(int typeID, int level)
    {
        // Keeps only those boards that IsBoardInFormation reports as placed.
        return GetLevelBoardList(typeID, level).FindAll(b => IsBoardInFormation(b.KeyID, b.TypeID));
    }

    /// <summary>
    /// Animals of a type at a level that the current formation does not hold.
    /// </summary>
    private int GetNotInCurFormationLevelAniCount(int typeID, int level)
    {
        int count = 0;
        // Returns 0 when the type is not owned.
        if (PlayerData.Instance._newActorDic.ContainsKey(typeID))
        {
            foreach (NewActorData actor in PlayerData.Instance._newActorDic[typeID].actorDic.Values)
            {
                if (actor.Level == level && !IsActorInFormation(actor.KeyID, actor.TypeID))
                    count++;
            }
        }
        return count;
    }
}
