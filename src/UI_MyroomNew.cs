/*
 * Lists, sorts and draws the player's owned boards and actors, the formation-map selector, the
 * tree of placed units and the owned/total counters for a room panel. State is read from and
 * written to PlayerData.Instance: the formations list, indexed by the 1-based playerSelectMapID
 * minus one, plus the inventories _newActorDic and _newBoardDic. Static tables supply quality,
 * icons and level costs. Clicking a map changes playerSelectMapID, then CheckTreeAllowed repairs
 * the chosen formation against the inventory and may call SendFormation, and
 * RefreshFormationSelect and RefreshTree redraw. Every method first checks its static hotfix
 * delegate and, when it is set, forwards the call and skips the body.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

internal partial class UI_MyroomNew : UIBasicPanel
{
    /// <summary>
    /// Tells whether an actor with this exact KeyID and TypeID sits in the currently selected
    /// formation. Both values must match, so the same KeyID under another type does not count.
    /// </summary>
    private bool IsActorInFormation(string keyID, int typeID)
    {
        if (UI_MyroomNew.__Hotfix0_IsActorInFormation != null)
            return UI_MyroomNew.__Hotfix0_IsActorInFormation.__Gen_Delegate_Imp217((object) this, keyID, typeID);
        // playerSelectMapID is 1-based, so it must be at least 1 for this index to be valid. An
        // empty actorsDic yields false.
        foreach (KeyValuePair<int, NewActorData> current in PlayerData.Instance.playerFormationsList[PlayerData.Instance.playerSelectMapID - 1].actorsDic)
        {
            if (current.Value.KeyID == keyID && current.Value.TypeID == typeID)
                return true;
        }
        return false;
    }

    /// <summary>
    /// Builds the board list for display. It includes only boards that are not placed in the
    /// current formation and that have a TableBoards row, and it sorts them by effective level.
    /// </summary>
    public List<NewBoardData> GetSortBoardDataList()
    {
        if (UI_MyroomNew.__Hotfix0_GetSortBoardDataList != null)
            return UI_MyroomNew.__Hotfix0_GetSortBoardDataList.__Gen_Delegate_Imp218((object) this);
        List<NewBoardData> newBoardDataList = new List<NewBoardData>();
        List<string> mergedKeyList = new List<string>();
        foreach (KeyValuePair<int, NewBoardTypeData> boardType in PlayerData.Instance._newBoardDic)
        {
            foreach (KeyValuePair<string, NewBoardData> board in boardType.Value.boardDic)
            {
                // Boards that are already placed are left out, so the list only offers boards that
                // can still be put on the tree.
                if (this.IsBoardInFormation(board.Value.KeyID, board.Value.TypeID))
                    continue;
                DataBoards boardTableData = TableBoards.Instance.GetData(board.Value.TypeID);
                // A board whose TypeID has no table row is logged and skipped. sortBoardList reads
                // the table row's quality without a null check, so an unknown type must never
                // reach the sort.
                if (boardTableData != null)
                {
                    // In merge mode only one board per TypeID and Level pair is kept. It is the
                    // first one met in dictionary enumeration order.
                    if (this._bMerge)
                    {
                        // Key example: TypeID 3 at Level 2 gives "3+2". A second board of type 3
                        // at level 2 finds the key already present and is dropped, while a type 3
                        // board at level 4 gives "3+4" and is kept.
                        string mergeKey = string.Format("{0}+{1}", (object) board.Value.TypeID, (object) board.Value.Level);
                        if (!mergedKeyList.Contains(mergeKey))
                        {
                            newBoardDataList.Add(board.Value);
                            mergedKeyList.Add(mergeKey);
                        }
                    }
                    else
                        newBoardDataList.Add(board.Value);
                }
                else
                    Debug.LogError((object) string.Format("#####Big Bug!User:{0} Has a worng boardId :{1}", (object) PlayerData.Instance.ID, (object) board.Value.TypeID));
            }
        }
        // Sorting after filtering keeps the comparer away from skipped entries, whose table rows
        // may be missing.
        newBoardDataList.Sort(new Comparison<NewBoardData>(this.sortBoardList));
        return newBoardDataList;
    }

    /// <summary>
    /// Orders boards by effective level from high to low, then by TypeID from low to high. The
    /// effective level is Level plus Quality_Level_Add_Arr[quality - 1], so quality must be at
    /// least 1 and within the array.
    /// </summary>
    private int sortBoardList(NewBoardData a, NewBoardData b)
    {
        if (UI_MyroomNew.__Hotfix0_sortBoardList != null)
            return UI_MyroomNew.__Hotfix0_sortBoardList.__Gen_Delegate_Imp112((object) this, (object) a, (object) b);
        int effectiveLevelA = a.Level + GameDefines.Quality_Level_Add_Arr[TableBoards.Instance.GetData(a.TypeID).quality - 1];
        int effectiveLevelB = b.Level + GameDefines.Quality_Level_Add_Arr[TableBoards.Instance.GetData(b.TypeID).quality - 1];
        // The result is negated, which makes the order descending. Example: if A is level 3 with
        // an add of 2 (effective 5) and B is level 4 with an add of 0 (effective 4), A comes
        // first.
        if (effectiveLevelA != effectiveLevelB)
            return -effectiveLevelA.CompareTo(effectiveLevelB);
        // When effective levels tie, the lower TypeID comes first. Two boards of the same type and
        // effective level compare as equal, and List.Sort does not keep their original order.
        return a.TypeID.CompareTo(b.TypeID);
    }

    /// <summary>
    /// The board counterpart of IsActorInFormation. It matches KeyID and TypeID against boardsDic
    /// of the formation at playerSelectMapID - 1.
    /// </summary>
    private bool IsBoardInFormation(string keyID, int typeID)
    {
        if (UI_MyroomNew.__Hotfix0_IsBoardInFormation != null)
            return UI_MyroomNew.__Hotfix0_IsBoardInFormation.__Gen_Delegate_Imp217((object) this, keyID, typeID);
        foreach (KeyValuePair<int, NewBoardData> current in PlayerData.Instance.playerFormationsList[PlayerData.Instance.playerSelectMapID - 1].boardsDic)
        {
            if (current.Value.KeyID == keyID && current.Value.TypeID == typeID)
                return true;
        }
        return false;
    }

    /// <summary>
    /// Collects the actor types whose nPiecesCount is above zero and sorts them by quality, then by
    /// id. Types with zero or negative pieces are left out.
    /// </summary>
    public List<NewActorTypeData> GetSortActorTypeDataList()
    {
        if (UI_MyroomNew.__Hotfix0_GetSortActorTypeDataList != null)
            return UI_MyroomNew.__Hotfix0_GetSortActorTypeDataList.__Gen_Delegate_Imp219((object) this);
        List<NewActorTypeData> newActorTypeDataList = new List<NewActorTypeData>();
        using (Dictionary<int, NewActorTypeData>.Enumerator enumerator = PlayerData.Instance._newActorDic.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                KeyValuePair<int, NewActorTypeData> current = enumerator.Current;
                if (current.Value.nPiecesCount > 0)
                    newActorTypeDataList.Add(current.Value);
            }
        }
        newActorTypeDataList.Sort(new Comparison<NewActorTypeData>(this.sortActorTypeDataList));
        return newActorTypeDataList;
    }

    /// <summary>
    /// Sorts higher quality first and breaks ties by ascending table id. The TableAnimals lookups
    /// are not null-checked, so every typeID passed in needs a table row.
    /// </summary>
    private int sortActorTypeDataList(NewActorTypeData a, NewActorTypeData b)
    {
        if (UI_MyroomNew.__Hotfix0_sortActorTypeDataList != null)
            return UI_MyroomNew.__Hotfix0_sortActorTypeDataList.__Gen_Delegate_Imp112((object) this, (object) a, (object) b);
        DataAnimals animalA = TableAnimals.Instance.GetData(a.typeID);
        DataAnimals animalB = TableAnimals.Instance.GetData(b.typeID);
        if (animalA.quality != animalB.quality)
            return -animalA.quality.CompareTo(animalB.quality);
        return animalA.id.CompareTo(animalB.id);
    }

    /// <summary>
    /// Redraws one selector entry for each formation map, 1 to FormationCounts. Each entry is a
    /// child of _tFormationParent whose name is its 1-based map number, and that child must exist
    /// because its result is used without a check.
    /// </summary>
    private void RefreshFormationSelect()
    {
        if (UI_MyroomNew.__Hotfix0_RefreshFormationSelect != null)
        {
            UI_MyroomNew.__Hotfix0_RefreshFormationSelect.__Gen_Delegate_Imp10((object) this);
        }
        else
        {
            for (int mapIndex = 0; mapIndex < PlayerData.Instance.FormationCounts; ++mapIndex)
            {
                Transform changeButton = (Transform) null;
                // The Find-by-name lookup ties child "1" to map index 0, and
                // OnClickChangeFormation later parses that same name back into the map number.
                Transform child = this._tFormationParent.Find((mapIndex + 1).ToString());
                child.gameObject.name = (mapIndex + 1).ToString();
                child.parent = this._tFormationParent;
                child.localScale = Vector3.one;
                // Holds 1 for the map at playerSelectMapID and 0 for every other map.
                int selected = PlayerData.Instance.playerSelectMapID - 1 != mapIndex ? 0 : 1;
                // A map counts as unlocked when its 1-based number is at most unlockMapCount, or
                // always in edit mode. Example: with unlockMapCount 2, maps 1 and 2 are unlocked
                // and map 3 is not.
                bool isUnlocked = PlayerData.Instance.unlockMapCount >= mapIndex + 1 || GameConfige._editMode;
                // levelReached compares the player level with this map's entry in treeMaplockArr.
                // The frames that follow pick one state: Select when the map is selected and
                // unlocked, Unselect when it is unselected and unlocked, Locked when the level is
                // too low, and Unlock when the level is reached but the map is not yet unlocked.
                // OnClickChangeFormation treats that last state as buyable.
                bool levelReached = PlayerData.Instance.Level >= this.treeMaplockArr[mapIndex] || GameConfige._editMode;
                (!((UnityEngine.Object) child.Find("FR_Frame_Select") != (UnityEngine.Object) null) ? (Transform) null : child.Find("FR_Frame_Select")).gameObject.SetActive(selected != 0 && isUnlocked);
                ((!((UnityEngine.Object) child.Find("FR_Frame_Select/BT_Change") != (UnityEngine.Object) null) ? (Transform) null : child.Find("FR_Frame_Select/BT_Change")).gameObject).SetActive(false);
                // The change button is hidden just above, so only its tint is updated here: white
                // when VipData.value12 is above zero, black otherwise. The same value12 test gates
                // formation cycling in OnClickChangeFormation.
                bool canCycleShape = PlayerData.Instance.VipData.value12 > 0;
                if (!((UnityEngine.Object) child.Find("FR_Frame_Select/BT_Change") != (UnityEngine.Object) null))
                    changeButton = (Transform) null;
                else
                    changeButton = child.Find("FR_Frame_Select/BT_Change");
                // The color is set through the lookup just made. The BT_Change child must exist,
                // or GetComponent is called on null.
                changeButton.GetComponent<UISprite>().color = !canCycleShape ? (Color) new Color32((byte) 0, (byte) 0, (byte) 0, byte.MaxValue) : (Color) new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue);
                (!((UnityEngine.Object) child.Find("FR_Frame_Unselect") != (UnityEngine.Object) null) ? (Transform) null : child.Find("FR_Frame_Unselect")).gameObject.SetActive(selected == 0 && isUnlocked);
                (!((UnityEngine.Object) child.Find("FR_Frame_Locked") != (UnityEngine.Object) null) ? (Transform) null : child.Find("FR_Frame_Locked")).gameObject.SetActive(!levelReached);
                (!((UnityEngine.Object) child.Find("FR_Frame_Unlock") != (UnityEngine.Object) null) ? (Transform) null : child.Find("FR_Frame_Unlock")).gameObject.SetActive(levelReached && !isUnlocked);
                // Unselected maps show their stored formationID. The selected map instead shows
                // GetPlayerTreeID(), so its icon follows the tree that RefreshTree activates.
                int formationID = PlayerData.Instance.playerFormationsList[mapIndex].formationID;
                if (selected != 0)
                    formationID = PlayerData.Instance.GetPlayerTreeID();
                Transform numLabel = child.Find("LB_Num");
                (!((UnityEngine.Object) numLabel != (UnityEngine.Object) null) ? (Transform) null : numLabel).GetComponent<UILabel>().text = (mapIndex + 1).ToString();
                (!((UnityEngine.Object) child.Find("SP_Format") != (UnityEngine.Object) null) ? (Transform) null : child.Find("SP_Format")).GetComponent<UISprite>().spriteName = string.Format("阵形{0}", (object) formationID);
                // The selected child is remembered so that OnClickChangeFormation can tell a click
                // on the already selected map from a switch.
                if (selected != 0)
                    this._currentTreeSelect = child;
                child.gameObject.SetActive(true);
                // Assigning onClick replaces any earlier handler, so calling this refresh
                // repeatedly does not stack click handlers.
                UIEventListener.Get(child.gameObject).onClick = new UIEventListener.VoidDelegate(this.OnClickChangeFormation);
                (!((UnityEngine.Object) this._tTeamPower.Find("LB_TeamNum") != (UnityEngine.Object) null) ? (Transform) null : this._tTeamPower.Find("LB_TeamNum")).GetComponent<UILabel>().text = string.Format(Util.GetLanguageStr(20439), (object) PlayerData.Instance.GetPlayerPower());
            }
        }
    }

    /// <summary>
    /// Handles a category tab click. If a tree object is waiting for a replacement, the click only
    /// cancels that through OnClickBg and the tab does not change.
    /// </summary>
    private void OnClickSelecte(GameObject go)
    {
        if (UI_MyroomNew.__Hotfix0_OnClickSelecte != null)
        {
            UI_MyroomNew.__Hotfix0_OnClickSelecte.__Gen_Delegate_Imp65((object) this, (object) go);
        }
        else if ((UnityEngine.Object) this._tempCanbeReplaceObj != (UnityEngine.Object) null)
        {
            this.OnClickBg((GameObject) null);
        }
        else
        {
            // The tab's GameObject name must be an integer, which is cast directly to SelecteType.
            // tSelects is indexed by that value minus one.
            int tabNumber = int.Parse(go.name);
            UI_MyroomNew.SelecteType selecteType = (UI_MyroomNew.SelecteType) tabNumber;
            if (selecteType != this.currentSelecteType)
            {
                // The previous tab's pressed frame FR_D is turned off and its raised frame FR_U
                // turned on. This step is skipped when the previous selection is All.
                if (this.currentSelecteType != UI_MyroomNew.SelecteType.All)
                {
                    this.tSelects[(int) (this.currentSelecteType - 1)].Find("FR_D").gameObject.SetActive(false);
                    this.tSelects[(int) (this.currentSelecteType - 1)].Find("FR_U").gameObject.SetActive(true);
                }
                this.currentSelecteType = selecteType;
                // currentSelecteType is assigned before RefreshGoods so the goods list is rebuilt
                // for the new category.
                this.RefreshGoods();
                this.tSelects[(int) (this.currentSelecteType - 1)].Find("FR_D").gameObject.SetActive(true);
                this.tSelects[(int) (this.currentSelecteType - 1)].Find("FR_U").gameObject.SetActive(false);
                this.resetDragAmountTimer = 0.1f;
            }
            // The counters are refreshed even when the clicked tab is already selected.
            this.RefreshOwnCounts();
        }
    }

    /// <summary>
    /// Counts owned and total collectible types for the current category across the animal and
    /// board tables. Table entries whose unlock_group equals 9999 are skipped. A type counts as
    /// owned when the inventory has its id with at least one instance.
    /// </summary>
    private void RefreshOwnCounts()
    {
        if (UI_MyroomNew.__Hotfix0_RefreshOwnCounts != null)
        {
            UI_MyroomNew.__Hotfix0_RefreshOwnCounts.__Gen_Delegate_Imp10((object) this);
        }
        else
        {
            int ownedCount = 0;
            int totalCount = 0;
            using (Dictionary<uint, DataAnimals>.Enumerator enumerator = TableAnimals.Instance.GetMap().GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    KeyValuePair<uint, DataAnimals> current = enumerator.Current;
                    if (current.Value.unlock_group != 9999)
                    {
                        // With All or Animals, every remaining animal row counts. With Peieces,
                        // only animal ids of 20000 or more count. Boards add to the totals only
                        // under All or Boards.
                        if (this.currentSelecteType == UI_MyroomNew.SelecteType.All || this.currentSelecteType == UI_MyroomNew.SelecteType.Animals)
                        {
                            if (PlayerData.Instance._newActorDic.ContainsKey((int) current.Value.id) && PlayerData.Instance._newActorDic[(int) current.Value.id].actorDic.Count > 0)
                                ++ownedCount;
                            ++totalCount;
                        }
                        else if (this.currentSelecteType == UI_MyroomNew.SelecteType.Peieces && current.Value.id >= 20000U)
                        {
                            if (PlayerData.Instance._newActorDic.ContainsKey((int) current.Value.id) && PlayerData.Instance._newActorDic[(int) current.Value.id].actorDic.Count > 0)
                                ++ownedCount;
                            ++totalCount;
                        }
                    }
                }
            }
            // The board pass adds to the same two counters, so under All the totals cover both
            // animals and boards.
            using (Dictionary<uint, DataBoards>.Enumerator enumerator = TableBoards.Instance.GetMap().GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    KeyValuePair<uint, DataBoards> current = enumerator.Current;
                    if (current.Value.unlock_group != 9999 && (this.currentSelecteType == UI_MyroomNew.SelecteType.All || this.currentSelecteType == UI_MyroomNew.SelecteType.Boards))
                    {
                        if (PlayerData.Instance._newBoardDic.ContainsKey((int) current.Value.id) && PlayerData.Instance._newBoardDic[(int) current.Value.id].boardDic.Count > 0)
                            ++ownedCount;
                        ++totalCount;
                    }
                }
            }
            (!((UnityEngine.Object) this._tTopLine.Find("LB_Title") != (UnityEngine.Object) null) ? (Transform) null : this._tTopLine.Find("LB_Title")).GetComponent<UILabel>().text = string.Format(Util.GetLanguageStr(440193), (object) ownedCount, (object) totalCount);
            (!((UnityEngine.Object) this._tLine.Find("LB_Title") != (UnityEngine.Object) null) ? (Transform) null : this._tLine.Find("LB_Title")).GetComponent<UILabel>().text = string.Format(Util.GetLanguageStr(4108), (object) (totalCount - ownedCount), (object) totalCount);
        }
    }

    /// <summary>
    /// Handles a click on a formation map entry whose name is its 1-based number. A locked map is
    /// either bought or rejected with a level hint. Clicking the selected map cycles its formation
    /// shape, and clicking another unlocked map switches to it.
    /// </summary>
    public void OnClickChangeFormation(GameObject go)
    {
        if (UI_MyroomNew.__Hotfix0_OnClickChangeFormation != null)
        {
            UI_MyroomNew.__Hotfix0_OnClickChangeFormation.__Gen_Delegate_Imp65((object) this, (object) go);
        }
        else
        {
            int formationMap = int.Parse(go.name);
            // This uses the same unlock rule as RefreshFormationSelect: a map number at most
            // unlockMapCount, or edit mode.
            bool flag = PlayerData.Instance.unlockMapCount >= formationMap || GameConfige._editMode;
            if (!flag)
            {
                // When the level requirement is met, a purchase is requested. The callback redraws
                // the selector without inspecting the ActionResult.
                if (PlayerData.Instance.Level >= this.treeMaplockArr[formationMap - 1])
                {
                    NetManager.Instance.RequestBuyFormationMap(formationMap, (Action<ActionResult>) (ActionResult =>
                    {
                        this.RefreshFormationSelect();
                    }));
                }
                else
                    FloatWord.text = string.Format(Util.GetLanguageStr(20330), (object) this.treeMaplockArr[formationMap - 1]);
            }
            else if ((UnityEngine.Object) this._tempCanbeReplaceObj != (UnityEngine.Object) null)
            {
                // On an unlocked map, a pending replacement is only cancelled and no map switch
                // happens.
                this.OnClickBg((GameObject) null);
            }
            else
            {
                // Any open state is cleared through OnClickBg before the map is switched or its
                // shape is cycled.
                this.OnClickBg((GameObject) null);
                Transform clickedMap = go.transform;
                if ((UnityEngine.Object) this._currentTreeSelect == (UnityEngine.Object) clickedMap)
                {
                    // Re-clicking the selected map cycles the formation only when VipData.value12
                    // is above zero. Otherwise nothing further happens.
                    if (PlayerData.Instance.VipData.value12 <= 0)
                        return;
                    this.OnClickNextFormation((GameObject) null);
                }
                else
                {
                    // playerSelectMapID is changed first. Every later step, including
                    // GetPlayerTreeID and CheckTreeAllowed, reads the formation through this
                    // index.
                    PlayerData.Instance.playerSelectMapID = formationMap;
                    PlayerData.Instance.playerFormationsList[PlayerData.Instance.playerSelectMapID - 1].formationID = PlayerData.Instance.GetPlayerTreeID();
                    // CheckTreeAllowed runs before the redraw so the newly selected formation is
                    // reconciled with the inventory before it is shown.
                    this.CheckTreeAllowed();
                    this._currentTreeSelect = go.transform;
                    this.RefreshFormationSelect();
                    this.RefreshTree();
                }
            }
        }
    }

    /// <summary>
    /// Reconciles the current formation with the inventory in two passes, first actors and then
    /// boards. Units that are still owned get their stored Level refreshed. Positions whose unit is
    /// no longer owned are refilled with owned units not yet placed. The formation is sent only
    /// when at least one position had to be refilled.
    /// </summary>
    private void CheckTreeAllowed()
    {
        if (UI_MyroomNew.__Hotfix0_CheckTreeAllowed != null)
        {
            UI_MyroomNew.__Hotfix0_CheckTreeAllowed.__Gen_Delegate_Imp10((object) this);
        }
        else
        {
            bool formationChanged = false;
            FormationData currentPlayerFormation = PlayerData.Instance.GetCurrentPlayerFormation();
            List<string> placedActorKeys = new List<string>();
            List<int> lostActorPosIDs = new List<int>();
            List<int> keptActorPosIDs = new List<int>();
            using (Dictionary<int, NewActorData>.Enumerator enumerator = currentPlayerFormation.actorsDic.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    KeyValuePair<int, NewActorData> placedActor = enumerator.Current;
                    // _newActorDic is indexed without ContainsKey, so every placed actor's TypeID
                    // must still have an entry. Only the KeyID inside that type is tested.
                    if (!PlayerData.Instance._newActorDic[placedActor.Value.TypeID].actorDic.ContainsKey(placedActor.Value.KeyID))
                        lostActorPosIDs.Add(placedActor.Key);
                    else
                        keptActorPosIDs.Add(placedActor.Key);
                }
            }
            // Kept positions copy the owned instance's current Level. This change alone does not
            // set formationChanged, so it is not sent.
            for (int index = 0; index < keptActorPosIDs.Count; ++index)
            {
                int posID = keptActorPosIDs[index];
                int typeID = currentPlayerFormation.actorsDic[posID].TypeID;
                string keyID = currentPlayerFormation.actorsDic[posID].KeyID;
                int ownedLevel = PlayerData.Instance._newActorDic[typeID].actorDic[keyID].Level;
                currentPlayerFormation.actorsDic[posID].Level = ownedLevel;
            }
            if (lostActorPosIDs.Count > 0)
            {
                formationChanged = true;
                using (Dictionary<int, NewActorData>.Enumerator enumerator = currentPlayerFormation.actorsDic.GetEnumerator())
                {
                    // The keys of all placed actors are gathered, including the lost ones. A
                    // refill candidate is rejected only when its KeyID matches one of them,
                    // whatever its type.
                    while (enumerator.MoveNext())
                        placedActorKeys.Add(enumerator.Current.Value.KeyID);
                }
                using (Dictionary<int, NewActorTypeData>.Enumerator enumerator1 = PlayerData.Instance._newActorDic.GetEnumerator())
                {
                    while (enumerator1.MoveNext())
                    {
                        // Refilling stops as soon as every lost position has a unit. Candidates
                        // come in inventory enumeration order, and the earliest lost position is
                        // filled first.
                        if (lostActorPosIDs.Count != 0)
                        {
                            using (Dictionary<string, NewActorData>.Enumerator enumerator2 = enumerator1.Current.Value.actorDic.GetEnumerator())
                            {
                                while (enumerator2.MoveNext())
                                {
                                    KeyValuePair<string, NewActorData> current = enumerator2.Current;
                                    if (lostActorPosIDs.Count == 0)
                                        break;
                                    if (!placedActorKeys.Contains(current.Value.KeyID))
                                    {
                                        // Example: lost positions [4, 7] and unplaced owned keys
                                        // "a" then "b" put "a" at position 4 and "b" at position
                                        // 7. If the inventory runs out first, the remaining lost
                                        // positions keep their old entries.
                                        int freedPosID = lostActorPosIDs[0];
                                        lostActorPosIDs.RemoveAt(0);
                                        // A new NewActorData is built from the owned instance's
                                        // fields, with PosID set to the freed slot.
                                        currentPlayerFormation.actorsDic[freedPosID] = new NewActorData()
                                        {
                                            PosID = freedPosID,
                                            KeyID = current.Value.KeyID,
                                            Level = current.Value.Level,
                                            Spirite = current.Value.Spirite,
                                            State = current.Value.State,
                                            TypeID = current.Value.TypeID,
                                            value1 = current.Value.value1,
                                            value2 = current.Value.value2,
                                            value3 = current.Value.value3
                                        };
                                    }
                                }
                            }
                        }
                        else
                            break;
                    }
                }
            }
            List<string> placedBoardKeys = new List<string>();
            List<int> lostBoardPosIDs = new List<int>();
            List<int> keptBoardPosIDs = new List<int>();
            using (Dictionary<int, NewBoardData>.Enumerator enumerator = currentPlayerFormation.boardsDic.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    KeyValuePair<int, NewBoardData> current = enumerator.Current;
                    // The board pass follows the same rules as the actor pass. _newBoardDic must
                    // contain every placed board's TypeID, and owned boards have their Level
                    // synced.
                    if (!PlayerData.Instance._newBoardDic[current.Value.TypeID].boardDic.ContainsKey(current.Value.KeyID))
                        lostBoardPosIDs.Add(current.Key);
                    else
                        keptBoardPosIDs.Add(current.Key);
                }
            }
            for (int index1 = 0; index1 < keptBoardPosIDs.Count; ++index1)
            {
                int posID = keptBoardPosIDs[index1];
                int typeID = currentPlayerFormation.boardsDic[posID].TypeID;
                string keyID = currentPlayerFormation.boardsDic[posID].KeyID;
                int ownedLevel = PlayerData.Instance._newBoardDic[typeID].boardDic[keyID].Level;
                currentPlayerFormation.boardsDic[posID].Level = ownedLevel;
            }
            if (lostBoardPosIDs.Count > 0)
            {
                formationChanged = true;
                using (Dictionary<int, NewBoardData>.Enumerator enumerator = currentPlayerFormation.boardsDic.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                        placedBoardKeys.Add(enumerator.Current.Value.KeyID);
                }
                using (Dictionary<int, NewBoardTypeData>.Enumerator enumerator1 = PlayerData.Instance._newBoardDic.GetEnumerator())
                {
                    while (enumerator1.MoveNext())
                    {
                        if (lostBoardPosIDs.Count != 0)
                        {
                            using (Dictionary<string, NewBoardData>.Enumerator enumerator2 = enumerator1.Current.Value.boardDic.GetEnumerator())
                            {
                                while (enumerator2.MoveNext())
                                {
                                    KeyValuePair<string, NewBoardData> current = enumerator2.Current;
                                    if (lostBoardPosIDs.Count == 0)
                                        break;
                                    // Boards are refilled in the same way: the first lost board
                                    // position takes the first owned board whose KeyID is not
                                    // already placed.
                                    if (!placedBoardKeys.Contains(current.Value.KeyID))
                                    {
                                        int freedPosID = lostBoardPosIDs[0];
                                        lostBoardPosIDs.RemoveAt(0);
                                        currentPlayerFormation.boardsDic[freedPosID] = new NewBoardData()
                                        {
                                            PosID = freedPosID,
                                            KeyID = current.Value.KeyID,
                                            Level = current.Value.Level,
                                            State = current.Value.State,
                                            TypeID = current.Value.TypeID,
                                            Value1 = current.Value.Value1,
                                            Value2 = current.Value.Value2,
                                            Value3 = current.Value.Value3
                                        };
                                    }
                                }
                            }
                        }
                        else
                            break;
                    }
                }
            }
            // SendFormation runs only when a position was refilled in either pass.
            if (!formationChanged)
                return;
            this.SendFormation();
        }
    }

    /// <summary>
    /// Cycles the selected map's formationID through 1, 2 and 3 and wraps from 3 back to 1. It then
    /// redraws the selector and tree and sends the formation.
    /// </summary>
    public void OnClickNextFormation(GameObject go)
    {
        if (UI_MyroomNew.__Hotfix0_OnClickNextFormation != null)
        {
            UI_MyroomNew.__Hotfix0_OnClickNextFormation.__Gen_Delegate_Imp65((object) this, (object) go);
        }
        else
        {
            // Examples: a formationID of 2 becomes 3, and 3 becomes 1. Any value other than 3,
            // such as 5, just increments to 6.
            int ID = PlayerData.Instance.playerFormationsList[PlayerData.Instance.playerSelectMapID - 1].formationID == 3 ? 1 : PlayerData.Instance.playerFormationsList[PlayerData.Instance.playerSelectMapID - 1].formationID + 1;
            PlayerData.Instance.playerFormationsList[PlayerData.Instance.playerSelectMapID - 1].formationID = ID;
            this.RefreshFormationSelect();
            this.RefreshTree();
            this.SendFormation();
        }
    }

    /// <summary>
    /// Shows the one tree in _tTrees whose 1-based index equals GetPlayerTreeID() and binds every
    /// replaceable slot in it to the current formation's units. It then redraws the goods list and
    /// the upgrade markers.
    /// </summary>
    private void RefreshTree()
    {
        if (UI_MyroomNew.__Hotfix0_RefreshTree != null)
        {
            UI_MyroomNew.__Hotfix0_RefreshTree.__Gen_Delegate_Imp10((object) this);
        }
        else
        {
            // With an id outside 1 to 3 all three trees are hidden and _currentTree keeps its
            // previous value.
            for (int index = 0; index < 3; ++index)
            {
                if (PlayerData.Instance.GetPlayerTreeID() - 1 == index)
                {
                    this._tTrees[index].gameObject.SetActive(true);
                    this._currentTree = this._tTrees[index];
                }
                else
                    this._tTrees[index].gameObject.SetActive(false);
            }
            // The formation is reconciled after the tree is chosen and before the slots are read,
            // so the slots show repaired data.
            this.CheckTreeAllowed();
            FormationData formationData = PlayerData.Instance.playerFormationsList[PlayerData.Instance.playerSelectMapID - 1];
            // GetComponentsInChildren without arguments returns only active components, so only
            // slots in the shown tree are bound.
            foreach (CanReplacedObj canReplacedObj in this._currentTree.GetComponentsInChildren<CanReplacedObj>())
            {
                // Boards are checked first, so a posID present in both dictionaries draws as a
                // board. Board slots keep FR_UnitLevel as a child of the slot itself.
                if (formationData.boardsDic.ContainsKey(canReplacedObj.info.posID))
                {
                    NewBoardData newBoardData = formationData.boardsDic[canReplacedObj.info.posID];
                    Transform stickFound = canReplacedObj.transform.Find("SP_Stick");
                    Transform stick = !((UnityEngine.Object) stickFound != (UnityEngine.Object) null) ? (Transform) null : stickFound;
                    Transform ropeFound = canReplacedObj.transform.Find("SP_Rope");
                    Transform rope = !((UnityEngine.Object) ropeFound != (UnityEngine.Object) null) ? (Transform) null : ropeFound;
                    Transform knotFound = canReplacedObj.transform.Find("SP_Knot");
                    Transform knot = !((UnityEngine.Object) knotFound != (UnityEngine.Object) null) ? (Transform) null : knotFound;
                    DataBoards boardData = TableBoards.Instance.GetData(newBoardData.TypeID);
                    // The stick, rope and knot children must exist, because their Find results are
                    // used without a check.
                    stick.GetComponent<UISprite>().spriteName = boardData.icon;
                    rope.GetComponent<UISprite>().spriteName = boardData.ropeIcon;
                    knot.GetComponent<UISprite>().spriteName = boardData.knotIcon;
                    canReplacedObj.info.typeID = newBoardData.TypeID;
                    canReplacedObj.info.keyID = newBoardData.KeyID;
                    // In edit mode the level text is not written, but the level frame below is
                    // still activated.
                    if (!GameConfige._editMode)
                    {
                        string levelText = newBoardData.Level.ToString();
                        (!((UnityEngine.Object) canReplacedObj.transform.Find("FR_UnitLevel/LB_Level") != (UnityEngine.Object) null) ? (Transform) null : canReplacedObj.transform.Find("FR_UnitLevel/LB_Level")).GetComponent<UILabel>().text = string.Format(Util.GetLanguageStr(20482), (object) levelText);
                    }
                    (!((UnityEngine.Object) canReplacedObj.transform.Find("FR_UnitLevel") != (UnityEngine.Object) null) ? (Transform) null : canReplacedObj.transform.Find("FR_UnitLevel")).gameObject.SetActive(true);
                }
                else if (formationData.actorsDic.ContainsKey(canReplacedObj.info.posID))
                {
                    // Actor slots keep FR_UnitLevel under the slot's parent, not under the slot
                    // itself.
                    NewActorData newActorData = formationData.actorsDic[canReplacedObj.info.posID];
                    canReplacedObj.GetComponent<UISprite>().spriteName = TableAnimals.Instance.GetData(newActorData.TypeID).icon;
                    canReplacedObj.info.typeID = newActorData.TypeID;
                    canReplacedObj.info.keyID = newActorData.KeyID;
                    this.CheckSpriteSize(newActorData.TypeID, canReplacedObj.transform, false);
                    if (!GameConfige._editMode)
                    {
                        string levelText = newActorData.Level.ToString();
                        (!((UnityEngine.Object) canReplacedObj.transform.parent.Find("FR_UnitLevel/LB_Level") != (UnityEngine.Object) null) ? (Transform) null : canReplacedObj.transform.parent.Find("FR_UnitLevel/LB_Level")).GetComponent<UILabel>().text = string.Format(Util.GetLanguageStr(20482), (object) levelText);
                    }
                    (!((UnityEngine.Object) canReplacedObj.transform.parent.Find("FR_UnitLevel") != (UnityEngine.Object) null) ? (Transform) null : canReplacedObj.transform.parent.Find("FR_UnitLevel")).gameObject.SetActive(true);
                }
                else
                    Debug.LogError((object) (canReplacedObj.info.posID + "?????"));
            }
            // After the slots are bound, the goods list is refreshed, the upgrade markers are
            // recomputed, and both tree level displays are turned off through SetTreeLevelActive.
            this.RefreshGoods();
            this.SetCanUpgradeActive(true);
            this.SetTreeLevelActive(true, false);
            this.SetTreeLevelActive(false, false);
        }
    }

    /// <summary>
    /// With false, hides every FR_CanUpgrade marker on the current tree. With true, shows each
    /// marker only when enough spare units exist to upgrade the unit in that slot.
    /// </summary>
    private void SetCanUpgradeActive(bool isActive)
    {
        if (UI_MyroomNew.__Hotfix0_SetCanUpgradeActive != null)
        {
            UI_MyroomNew.__Hotfix0_SetCanUpgradeActive.__Gen_Delegate_Imp99((object) this, isActive);
        }
        else
        {
            if (!isActive)
            {
                FormationData formationData = PlayerData.Instance.playerFormationsList[PlayerData.Instance.playerSelectMapID - 1];
                foreach (CanReplacedObj canReplacedObj in this._currentTree.GetComponentsInChildren<CanReplacedObj>())
                {
                    if (formationData.boardsDic.ContainsKey(canReplacedObj.info.posID))
                    {
                        (!((UnityEngine.Object) canReplacedObj.transform.Find("FR_UnitLevel/FR_CanUpgrade") != (UnityEngine.Object) null) ? (Transform) null : canReplacedObj.transform.Find("FR_UnitLevel/FR_CanUpgrade")).gameObject.SetActive(false);
                    }
                    else if (formationData.actorsDic.ContainsKey(canReplacedObj.info.posID))
                        (!((UnityEngine.Object) canReplacedObj.transform.parent.Find("FR_UnitLevel/FR_CanUpgrade") != (UnityEngine.Object) null) ? (Transform) null : canReplacedObj.transform.parent.Find("FR_UnitLevel/FR_CanUpgrade")).gameObject.SetActive(false);
                }
            }
            else
            {
                FormationData formationData = PlayerData.Instance.playerFormationsList[PlayerData.Instance.playerSelectMapID - 1];
                foreach (CanReplacedObj canReplacedObj in this._currentTree.GetComponentsInChildren<CanReplacedObj>())
                {
                    if (formationData.boardsDic.ContainsKey(canReplacedObj.info.posID))
                    {
                        NewBoardData newBoardData = formationData.boardsDic[canReplacedObj.info.posID];
                        DataBoards boardData = TableBoards.Instance.GetData(newBoardData.TypeID);
                        // GetLevelUpUnitCost returns an array: index 0 is the level the consumed
                        // units must have, and index 1 is how many are needed.
                        int[] levelUpUnitCost = TableUnitLevel.Instance.GetLevelUpUnitCost(newBoardData.Level, boardData.quality);
                        int neededCount = levelUpUnitCost[1];
                        int costLevel = levelUpUnitCost[0];
                        // A board that is not in the formation and is at level 1 needs one extra
                        // unit.
                        if (!this.IsBoardInFormation(newBoardData.KeyID, newBoardData.TypeID) && newBoardData.Level == 1U)
                            ++neededCount;
                        // Spare boards are those of this type at costLevel minus those used in the
                        // current formation. Example: a cost of [1, 3] with 5 owned level-1
                        // boards, 1 of them placed, gives 4 spare, which meets 3, so the marker
                        // shows.
                        int spareCount = this.GetLevelBoardList(newBoardData.TypeID, costLevel).Count - this.GetLevelBoardListUsingInCurFormation(newBoardData.TypeID, costLevel).Count;
                        bool canUpgrade = spareCount >= neededCount;
                        (!((UnityEngine.Object) canReplacedObj.transform.Find("FR_UnitLevel/FR_CanUpgrade") != (UnityEngine.Object) null) ? (Transform) null : canReplacedObj.transform.Find("FR_UnitLevel/FR_CanUpgrade")).gameObject.SetActive(canUpgrade);
                    }
                    else if (formationData.actorsDic.ContainsKey(canReplacedObj.info.posID))
                    {
                        NewActorData newActorData = formationData.actorsDic[canReplacedObj.info.posID];
                        DataAnimals animalData = TableAnimals.Instance.GetData(newActorData.TypeID);
                        // Types at or above _infiniteID look up the cost with quality lowered by
                        // one. A type exactly equal to _infiniteID takes the lowered quality.
                        int[] levelUpUnitCost = TableUnitLevel.Instance.GetLevelUpUnitCost(newActorData.Level, newActorData.TypeID < GameDefines._infiniteID ? (int) animalData.quality : (int) (animalData.quality - 1U));
                        int neededCount = levelUpUnitCost[1];
                        int costLevel = levelUpUnitCost[0];
                        // Spare units are counted under the type TypeID % 10000 + 10000. Example:
                        // type 20305 gives 305 + 10000 = 10305.
                        int levelAniCount = this.GetNotInCurFormationLevelAniCount(newActorData.TypeID % 10000 + 10000, costLevel);
                        // An actor not in the formation at level 1 needs one extra unit. For types
                        // above _infiniteID that extra unit is taken back, leaving the count
                        // unchanged.
                        if (!this.IsActorInFormation(newActorData.KeyID, newActorData.TypeID))
                        {
                            if (newActorData.Level == 1U)
                                ++neededCount;
                            if (newActorData.TypeID > GameDefines._infiniteID && newActorData.Level == 1U)
                                --neededCount;
                        }
                        bool canUpgrade = levelAniCount >= neededCount;
                        (!((UnityEngine.Object) canReplacedObj.transform.parent.Find("FR_UnitLevel/FR_CanUpgrade") != (UnityEngine.Object) null) ? (Transform) null : canReplacedObj.transform.parent.Find("FR_UnitLevel/FR_CanUpgrade")).gameObject.SetActive(canUpgrade);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Draws the player level, the experience bar and the experience text. upgrade_exp for level L
    /// is taken as that level's base, and the base for L + 1 is the target.
    /// </summary>
    private void RefreshLevel()
    {
        if (UI_MyroomNew.__Hotfix0_RefreshLevel != null)
        {
            UI_MyroomNew.__Hotfix0_RefreshLevel.__Gen_Delegate_Imp10((object) this);
        }
        else
        {
            int upgradeExp = TableExp.Instance.GetData(PlayerData.Instance.Level).upgrade_exp;
            int nextUpgradeExp = TableExp.Instance.GetData(PlayerData.Instance.Level + 1).upgrade_exp;
            // Example: Exp 150, a base of 100 and a next base of 300 give 50 / 200 = 0.25. The bar
            // width becomes 60 + 175 × 0.25 = 103.75, truncated to 103.
            float expProgress = (float) (PlayerData.Instance.Exp - upgradeExp) / (float) (nextUpgradeExp - upgradeExp);
            (!((UnityEngine.Object) this._tLevel.Find("SP_EXPValue") != (UnityEngine.Object) null) ? (Transform) null : this._tLevel.Find("SP_EXPValue")).GetComponent<UISprite>().width = (int) (60f + 175f * expProgress);
            (!((UnityEngine.Object) this._tLevel.Find("LB_LV") != (UnityEngine.Object) null) ? (Transform) null : this._tLevel.Find("LB_LV")).GetComponent<UILabel>().text = PlayerData.Instance.Level.ToString();
            // The text shows progress within the level, for example "50 / 200". It is clamped at
            // zero, while the bar width above is not clamped.
            int expInLevel = PlayerData.Instance.Exp - upgradeExp;
            if (expInLevel < 0)
                expInLevel = 0;
            (!((UnityEngine.Object) this._tLevel.Find("LB_EXP") != (UnityEngine.Object) null) ? (Transform) null : this._tLevel.Find("LB_EXP")).GetComponent<UILabel>().text = expInLevel.ToString() + " / " + (object) (nextUpgradeExp - upgradeExp);
        }
    }

    /// <summary>
    /// Requests combining pieces for the actor whose id is the name of the clicked object's
    /// grandparent, and closes open states. No callback is passed, so this method does not redraw
    /// itself. EventPieceCombineSucc redraws the goods and counters when it is invoked.
    /// </summary>
    private void OnClickCombineHero(GameObject go)
    {
        if (UI_MyroomNew.__Hotfix0_OnClickCombineHero != null)
        {
            UI_MyroomNew.__Hotfix0_OnClickCombineHero.__Gen_Delegate_Imp65((object) this, (object) go);
        }
        else
        {
            // The grandparent's name must parse as an integer, or int.Parse throws.
            int actorId = int.Parse(go.transform.parent.parent.name);
            NetManager.Instance.RequestCombinePieces(actorId, 2, (Action<ActionResult>) null);
            this.OnClickBg((GameObject) null);
        }
    }

    private void EventPieceCombineSucc(EventParam param)
    {
        if (UI_MyroomNew.__Hotfix0_EventPieceCombineSucc != null)
        {
            UI_MyroomNew.__Hotfix0_EventPieceCombineSucc.__Gen_Delegate_Imp65((object) this, (object) param);
        }
        else
        {
            this.RefreshGoods();
            this.RefreshOwnCounts();
        }
    }

    /// <summary>
    /// Opens the detail view for a goods entry. The GoodsObj is read from the clicked object's
    /// grandparent, and curDisplayInfo is set before DisplayDetail runs.
    /// </summary>
    private void OnClickDisplayDetail_Goods(GameObject go)
    {
        if (UI_MyroomNew.__Hotfix0_OnClickDisplayDetail_Goods != null)
        {
            UI_MyroomNew.__Hotfix0_OnClickDisplayDetail_Goods.__Gen_Delegate_Imp65((object) this, (object) go);
        }
        else
        {
            this.OnClickBg((GameObject) null);
            GoodsObj goodsObj = go.transform.parent.parent.GetComponent<GoodsObj>();
            int typeId = goodsObj.typeID;
            string keyId = goodsObj.keyID;
            this.curDisplayInfo = new TreeInfo() { beReplacedType = goodsObj.beReplacedType, keyID = keyId, typeID = typeId };
            this.DisplayDetail(goodsObj.beReplacedType, typeId, keyId);
        }
    }

    /// <summary>
    /// Opens the detail view for the pending tree slot. _tempCanbeReplaceObj must be set and carry
    /// a CanReplacedObj.
    /// </summary>
    private void OnClickDisplayDetail_CanBeReplacedObj(GameObject go)
    {
        if (UI_MyroomNew.__Hotfix0_OnClickDisplayDetail_CanBeReplacedObj != null)
        {
            UI_MyroomNew.__Hotfix0_OnClickDisplayDetail_CanBeReplacedObj.__Gen_Delegate_Imp65((object) this, (object) go);
        }
        else
        {
            // The slot info is captured before OnClickBg, so the detail and curDisplayInfo use
            // that object's data whatever OnClickBg changes afterward.
            TreeInfo info = this._tempCanbeReplaceObj.GetComponent<CanReplacedObj>().info;
            this.OnClickBg((GameObject) null);
            this.DisplayDetail(info.beReplacedType, info.typeID, info.keyID);
            this.curDisplayInfo = info;
        }
    }
}
