/*
 * Scrolling carousel of ranking groups, built once from TableChampionConfig with one card per id.
 * A card is large when its big group differs from the previous card's, and then it lists the
 * animals and boards unlocked at that group, greyed out when not owned; other cards are small.
 * Cards above the player's current group use locked prefabs. Every frame, Update scales each card
 * by its distance from the viewport centre. Opening with a parameter plays an intro that scrolls
 * from the last card back to card 1 and then pushes the daily wins panel; opening without one
 * centres the player's own group.
 */
using UnityEngine;
using System.Collections.Generic;
using XLua;

[Hotfix(HotfixFlag.Stateless)]
public class UI_GroupDetail : UIBasicPanel
{
    public Transform _tLargePrefab;
    public Transform _tSmallPrefab;
    public Transform _tLargePrefab_Locked;
    public Transform _tSmallPrefab_Locked;
    public Transform _tGrid;
    public Transform _tBack;
    /// <summary>
    /// Big group of the previous card; a change marks a large card. Reset to 0 before each build.
    /// </summary>
    private int last_big_group_id = 0;
    /// <summary>
    /// Most recent nonzero head-frame reward seen while building, so a large card whose own entry
    /// is 0 shows a frame carried forward from an earlier row.
    /// </summary>
    private int last_head_fream = 0;

    private bool firstShow = false;
    /// <summary>
    /// Intro position counted down through card names; it is truncated to an int to find the card
    /// to centre on.
    /// </summary>
    private float curChildIndex = 0f;
    public UI_GroupDetail()
    {
        _resID = EUIResID.UIID_UIGroupDetail;
    }

    public override void Awake()
    {
        base.Awake();
        UIEventListener.Get(_tBack.gameObject).onClick = (go) =>
        {
            SystemBasis<UIFactory>.Instance.PopGamePanel(this._resID);
        };
    }

    public override void OnPanelOpen(UIPanelOpenParamter param)
    {
        base.OnPanelOpen(param);
        // RefreshDetail builds only when the grid is empty, so reopening the panel reuses the
        // existing cards.
        RefreshDetail();
        if (param != null)
        {
            firstShow = true;
            // Cards are named 1 to childCount, so the intro starts at the last card.
            curChildIndex = _tGrid.childCount;

            // A drag amount of 1 jumps the scroll view to its far end before the countdown moves
            // it back.
            _tGrid.parent.GetComponent<UIScrollView>().SetDragAmount(1, 0, false);
        }
        else
        {
            // Looks up the player's card by name; a group id with no card passes null to CenterOn.
            _tGrid.GetComponent<UICenterOnChild>().CenterOn(_tGrid.Find(PlayerData.Instance.Group.ToString()));
        }
    }

    public override void Update()
    {
        base.Update();
        for (int i = 0; i< _tGrid.childCount; i++)
        {
            Transform child = _tGrid.GetChild(i);
            Vector3 screenPos = UICamera.currentCamera.WorldToViewportPoint(child.transform.position);
            float worldPos_x = screenPos.x;
            // Viewport x runs from 0 to 1 with 0.5 at the centre, and scale is 1 - |0.5 - x| /
            // 0.25 * 0.3: 1.0 at the centre, 0.7 at x = 0.25 or 0.75, and 0.4 at the edges. This
            // overrides the 0.7 scale set when the card is built.
            child.transform.localScale = (1 - Mathf.Abs(0.5f - worldPos_x) / 0.25f * 0.3f) * Vector3.one;
        }

        if (firstShow)
        {
            // Moves ten cards per second; with 20 cards, it reaches card 1 after about 1.9
            // seconds.
            curChildIndex -= Time.deltaTime*10;
            if (curChildIndex <= 1)
            {
                curChildIndex = 1;
            }
            _tGrid.GetComponent<UICenterOnChild>().CenterOn(_tGrid.Find(((int)curChildIndex).ToString()));
            // The clamp above makes this run exactly once, ending the intro and opening daily
            // wins.
            if (curChildIndex <= 1)
            {
                firstShow = false;
                SystemBasis<UIFactory>.Instance.PushGamePanel(EUIResID.UIID_DailyWins, new OpenDailyWinsUIParamter() { bInBattle = false });
            }
        }
    }

    public void RefreshDetail()
    {
        if (_tGrid.childCount > 0)
        {
            return;
        }
        last_big_group_id = 0;
        // Walks ids 1 to Count and uses each GetData result without a null check, so the table's
        // ids must run without gaps from 1.
        for (int i = 1; i <= TableChampionConfig.Instance.GetMap().Count; i++)
        {
            var data = TableChampionConfig.Instance.GetData(i);
            if(data.reward_head_frame != 0)
            {
                last_head_fream = data.reward_head_frame;
            }
            GameObject instObj = null;
            bool isLarge = data.big_group_id != last_big_group_id;
            if (isLarge)
            {
                last_big_group_id = data.big_group_id;
                // Ids above the player's current group use the locked prefab variants.
                if (data.id > PlayerData.Instance.Group)
                {
                    instObj = GameObject.Instantiate(_tLargePrefab_Locked.gameObject);
                }
                else
                {
                    instObj = GameObject.Instantiate(_tLargePrefab.gameObject);
                }
            }
            else
            {
                if (data.id > PlayerData.Instance.Group)
                {
                    instObj = GameObject.Instantiate(_tSmallPrefab_Locked.gameObject);
                }
                else
                {
                    instObj = GameObject.Instantiate(_tSmallPrefab.gameObject);
                }
            }
            instObj.transform.SetParent(_tGrid);
            instObj.transform.localScale = Vector3.one * 0.7f;

            // Cards sit 400 apart, starting at x = -60 for id 1.
            instObj.transform.localPosition = new Vector3(-460 + i * 400, 0, 0);
            
            if (isLarge)
            {
                GameObject go = instObj.transform.Find("FR_UnitPerfab").gameObject;
                List<DataAnimals> lst_animal = TableAnimals.Instance.GetUnLockAnimalList(i);
                for (int j = 0; j < lst_animal.Count; j++)
                {
                    GameObject obj = GameObject.Instantiate(go.gameObject);
                    obj.transform.SetParent(instObj.transform.Find("FR_UnitDesPlay"));
                    obj.transform.localScale = Vector3.one * 0.4f;
                    // Four icons per row, 80 apart across and 70 apart down; j = 5 lands in column
                    // 1, row 1, at (-40, -276).
                    obj.transform.localPosition = new Vector3(-120 + j % 4 * 80, -206 - j / 4 * 70, 0);

                    // An animal counts as owned when the player's dictionary has an entry for it
                    // with a non-empty actorDic; unowned icons and backgrounds are drawn black.
                    var actor_list = PlayerData.Instance._newActorDic.ContainsKey((int)lst_animal[j].id) && PlayerData.Instance._newActorDic[(int)lst_animal[j].id].actorDic.Count > 0;
                    
					
					obj.transform.Find("SP_Icon").GetComponent<UISprite>().spriteName = lst_animal[j].goodsIcon;
                    obj.transform.Find("SP_Icon").GetComponent<UISprite>().color = actor_list ? new Color32(255, 255, 255, 255) : new Color32(0, 0, 0, 255);
                    // Owned quality-1 items keep a white background, and higher qualities index
                    // QualityDefColor at quality - 1.
                    obj.transform.Find("SP_UnitBg").GetComponent<UISprite>().color = actor_list ? lst_animal[j].quality == 1 ? new Color32(255, 255, 255, 255) : GameDefines.QualityDefColor[lst_animal[j].quality - 1] : new Color32(0, 0, 0, 255);
                    obj.transform.Find("SP_Light").GetComponent<UISprite>().color = GameDefines.QualityDefColor[lst_animal[j].quality - 1];
                    obj.transform.Find("SP_Light").gameObject.SetActive(lst_animal[j].quality > 1 && actor_list);

                    obj.gameObject.SetActive(true);
                }

                List<DataBoards> lst_board = TableBoards.Instance.GetUnLockBoardList(i);
                // j continues on from the animal count, so boards fill the same four-column grid
                // after the animals; index maps j back to a 0-based board position.
                for (int j = lst_animal.Count; j < lst_board.Count + lst_animal.Count; j++)
                {
                    int index = j - lst_animal.Count;

                    GameObject obj = GameObject.Instantiate(go.gameObject);
                    obj.transform.SetParent(instObj.transform.Find("FR_UnitDesPlay"));
                    obj.transform.localScale = Vector3.one * 0.4f;
                    obj.transform.localPosition = new Vector3(-120 + j % 4 * 80, -206 - j / 4 * 70, 0);

                    var board_dress = PlayerData.Instance._newBoardDic.ContainsKey((int)lst_board[index].id) && PlayerData.Instance._newBoardDic[(int)lst_board[index].id].boardDic.Count > 0;
                    
					obj.transform.Find("SP_Icon").GetComponent<UISprite>().spriteName = lst_board[index].goodsIcon;
                    obj.transform.Find("SP_Icon").GetComponent<UISprite>().color = board_dress ? new Color32(255, 255, 255, 255) : new Color32(0, 0, 0, 255);
                    obj.transform.Find("SP_UnitBg").GetComponent<UISprite>().color = board_dress ? lst_board[index].quality == 1 ? new Color32(255, 255, 255, 255) : GameDefines.QualityDefColor[lst_board[index].quality - 1] : new Color32(0, 0, 0, 255);
                    obj.transform.Find("SP_Light").GetComponent<UISprite>().color = GameDefines.QualityDefColor[lst_board[index].quality - 1];
                    obj.transform.Find("SP_Light").gameObject.SetActive(lst_board[index].quality > 1 && board_dress);

                    obj.gameObject.SetActive(true);
                }

                // Uses the carried-forward head frame, so large cards show the latest frame reward
                // reached so far in table order.
                instObj.transform.Find("SP_BgFrame").GetComponent<UISprite>().spriteName = TableHeadFrame.Instance.GetData( last_head_fream).icon;
                instObj.transform.Find("SP_BgFrame/SP_GroupBg").GetComponent<UISprite>().spriteName = data.bg;
            }
            // The tip is hidden by default and shown only on the player's current group card
            // (20462) and the next group's card (20463).
            instObj.transform.Find("LB_Tip").gameObject.SetActive(false);
            if (i == PlayerData.Instance.Group)
            {
                instObj.transform.Find("LB_Tip").GetComponent<UILabel>().text = Util.GetLanguageStr(20462);
                instObj.transform.Find("LB_Tip").gameObject.SetActive(true);
            }
            else if (i == (PlayerData.Instance.Group + 1))
            {
                instObj.transform.Find("LB_Tip").GetComponent<UILabel>().text = Util.GetLanguageStr(20463);
                instObj.transform.Find("LB_Tip").gameObject.SetActive(true);
            }
            instObj.transform.Find("SP_GroupIcon").GetComponent<UISprite>().spriteName = data.grade_cup_icon;
            instObj.transform.Find("LB_Caution").gameObject.SetActive(false);
            instObj.transform.Find("LB_GroupName").GetComponent<UILabel>().text = Util.GetLanguageStr(data.grade_name_id);
            Transform bonus = instObj.transform.Find("FR_Bonus");
            bonus.Find("FR_Diamond/LB_DiamondNum").GetComponent<UILabel>().text = data.season_diamond_add.ToString();
            bonus.Find("FR_Banana/LB_BananaNum").GetComponent<UILabel>().text = data.season_banana_add.ToString();
            bonus.Find("FR_BananaWin/LB_BananaNum").GetComponent<UILabel>().text = data.win_banana_add.ToString();

            instObj.gameObject.SetActive(true);
            // The name is the table id, which OnPanelOpen and Update use to find cards with Find.
            instObj.name = i.ToString();

        }
    }
}
