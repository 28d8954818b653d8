/*
 * Runs a shop panel. On open it registers two event handlers and picks a category: actors by
 * default, or the category named in the open parameter. InitShopItems rebuilds the scroll list for
 * curType from the shop table, reusing child nodes named by shop id. A click on an item goes
 * through RefreshItem, which fills the detail popup and stores curSelectItemID for ClickedBuy and
 * ClickedIntroduceButton. For actor and board items it also calls SetComeIn, whose display object
 * UpdateDisplay slides in every frame while pushing replaced ones out through _goOutDisList.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using EventType = EventID;

/// <summary>
/// 商店面板
/// </summary>
public class UI_Shop : UIBasicPanel
{
    /// <summary>
    /// The numeric values are passed as ints to GetShopItemsByType and match the type_id values
    /// tested elsewhere: 2 for actors, 3 for boards, 7 for battle talks. start belongs to no
    /// category, so resetting curType to it lets the next category click load.
    /// </summary>
    public enum EShopItemType
    {
        start = 1,
        actor = 2,
        board = 3,
        money = 4,
        diamond = 5,
        pack = 6,
        battle_talks = 7,
    }

    public Transform bt_Return;
    public Transform bt_Buy;
    public Transform bt_Actors;
    public Transform bt_Boards;
    public Transform bt_Pack;
    public Transform bt_Diamond;
    public Transform bt_Money;

    public Transform t_ShowItem;
    public Transform t_ShowItemMask;
    public Transform t_ScrollView;
    public Transform t_ScrollViewParent;
    public Transform t_ScrollViewPackParent;
    public Transform t_ItemPrefab;
    public Transform t_PackPrefab;

    public Transform m_Wealth;

    public Transform t_Intro_animal;
    public Transform t_Intro_boards;
    public Transform t_Intro_others;
    public Transform t_LB_Des;

    public Transform _tDisAnimal;
    public Transform _tDisBoard;
    public Transform _tComPos;
    public Transform _tDisPos;
    public Transform _tOutPos;

    public Transform _tSP_EXP;
    public Transform _tLight;
    public Transform _tLightRoot;

    public Transform _startGame;//开始按钮
    public Transform _toMyRoom;//跳到养成去
    #region private vars
    /// <summary>
    /// Category currently listed. Each category click handler compares against it and returns early
    /// when the same tab is clicked again, so the list is not rebuilt.
    /// </summary>
    private EShopItemType curType = EShopItemType.start;
    /// <summary>
    /// Shop table id of the item last shown by RefreshItem. ClickedBuy and ClickedIntroduceButton
    /// read it, so they always act on the last item shown.
    /// </summary>
    private int curSelectItemID = 0;

    /// <summary>
    /// Display objects that have been replaced by a newer one. UpdateDisplay moves them right each
    /// frame and destroys the head of the list once it is at or past _tDisPos.
    /// </summary>
    private List<Transform> _goOutDisList = new List<Transform>();
    /// <summary>
    /// Display object of the selected actor or board. It is moved from _tComPos to _tDisPos and is
    /// the target the light points at.
    /// </summary>
    private Transform tCurrentComeinObj;
    /// <summary>
    /// Node that currently carries the extra UIPanel added by RefreshItem. The reference is kept
    /// after InitShopItems removes that panel, so UpdatePlayerHas can still refresh it.
    /// </summary>
    private Transform last_clicked_item = null;

    private UISprite _select_sprite = null;

    /// <summary>
    /// Open parameter kept until InitShopItems finds the row whose item_id matches it.
    /// InitShopItems then clears it, so the automatic selection happens once.
    /// </summary>
    private OpenParamShop p;

    #endregion

    private void ClickedMoneyIcon(GameObject go)
    {
    }
    private void ClickedStartGame(GameObject go)
    {
        // Pushes the main panel with openChooseMode set.
        SystemBasis<UIFactory>.Instance.PushGamePanel(EUIResID.UIID_Main, new OpenMainParam() { openChooseMode = true });
    }
    private void ClickedMyroom(GameObject go)
    {
        SystemBasis<UIFactory>.Instance.PushGamePanel(EUIResID.UIID_MyRoomNew, null);
    }

    private void ClickedDiamondIcon(GameObject go)
    {
    }
    /// <summary>
    /// Bound to the onPress of every stat row, so the row's Detail_Label is visible only while the
    /// finger or mouse is held. A row whose "Label" child reads the literal "null" ignores the
    /// press; RefreshDetails writes that text when the language lookup yields "null". Rows without
    /// a "Label" child always toggle.
    /// </summary>
    private void PressedRopeDetails(GameObject go, bool ispress)
    {
        //在左上角按住绳子时显示绳子的图标和血量详细信息
        Transform tmp = go.transform.Find("Label");
        if (tmp != null && tmp.GetComponent<UILabel>().text == "null")
        {
            return;
        }
        go.transform.Find("Detail_Label").gameObject.SetActive(ispress);
    }
    private void ClickedIntroduceButton(GameObject go)
    {
        //点击“商品介绍”按钮后，左上角的文字描述<=>左上角介绍面板
        DataShopItem item = TableShopItems.Instance.GetData(curSelectItemID);
        // t_LB_Des is active exactly when the intro panels are closed, because CloseDetails and
        // RefreshDetails set it in opposite states. Checking it therefore turns the button into a
        // toggle.
        if (t_LB_Des.gameObject.activeInHierarchy)
        {
            RefreshDetails(item);
        }
        else
        {
            CloseDetails();
        }

    }
    /// <summary>
    /// Returns the popup to its plain-description state. RefreshItem and InitShopItems call it
    /// first, so an intro panel opened for one item never stays up for another.
    /// </summary>
    private void CloseDetails()
    {
        t_LB_Des.gameObject.SetActive(true);
        t_ShowItem.Find("talk/bg/Sprite (1)/Introduce_button/open").gameObject.SetActive(false);
        t_Intro_animal.gameObject.SetActive(false);
        t_Intro_boards.gameObject.SetActive(false);
        t_Intro_others.gameObject.SetActive(false);
    }
    /// <summary>
    /// Chooses one of three panels by type_id. For type 2 the animal row gives a weapon id, whose
    /// weapon row fills three bars with its display_* values. For type 3 the board row fills two
    /// bars. Any other type just shows the details2 text. Each bar's label is a language string
    /// followed by the matching base_* value.
    /// </summary>
    private void RefreshDetails(DataShopItem item)
    {
        //刷新左上角介绍面板中的信息
        if (item.type_id == 2)//如果是牛类型
        {
            t_Intro_animal.gameObject.SetActive(true);
            DataWeapons data_weapon = TableWeapons.Instance.GetData(TableAnimals.Instance.GetData(item.item_id).weapon_id);
            t_Intro_animal.Find("Rope_Damage").GetChild(0).GetComponent<UISprite>().fillAmount = data_weapon.display_atn_to_rope;
            t_Intro_animal.Find("Rope_Damage/Detail_Label").GetComponent<UILabel>().text = Util.GetLanguageStr(20055) + data_weapon.base_atn_to_rope;
            t_Intro_animal.Find("Branch_Damage").GetChild(0).GetComponent<UISprite>().fillAmount = data_weapon.display_atn_to_board;
            t_Intro_animal.Find("Branch_Damage/Detail_Label").GetComponent<UILabel>().text = Util.GetLanguageStr(20056) + data_weapon.base_atn_to_board;
            t_Intro_animal.Find("Animal_Damge").GetChild(0).GetComponent<UISprite>().fillAmount = data_weapon.display_atn_to_aniaml;
            t_Intro_animal.Find("Animal_Damge/Detail_Label").GetComponent<UILabel>().text = Util.GetLanguageStr(20057) + data_weapon.base_atn_to_animal;
            string specialText = Util.GetLanguageStr(item.details1_id);
            t_Intro_animal.Find("Special/Label").GetComponent<UILabel>().text = specialText;
            // The special text, its label and both icons are hidden when the lookup returns the
            // literal "null"; details2 is still written to the hidden Detail_Label.
            t_Intro_animal.Find("Special/Label").gameObject.SetActive(specialText != "null");
            t_Intro_animal.Find("Special/icon_bg/icon").gameObject.SetActive(specialText != "null");
            t_Intro_animal.Find("Special/icon_bg/icon_bg").gameObject.SetActive(specialText != "null");
            t_Intro_animal.Find("Special/Detail_Label").GetComponent<UILabel>().text = Util.GetLanguageStr(item.details2_id);
        }
        else if (item.type_id == 3)//如果是绳子类型
        {
            t_Intro_boards.gameObject.SetActive(true);
            DataBoards data_boards = TableBoards.Instance.GetData(item.item_id);
            t_Intro_boards.Find("Rope_HP").GetChild(0).GetComponent<UISprite>().fillAmount = data_boards.display_rope_hp;
            t_Intro_boards.Find("Rope_HP/Detail_Label").GetComponent<UILabel>().text = Util.GetLanguageStr(20058) + data_boards.rope_base_hp;
            t_Intro_boards.Find("Branch_HP").GetChild(0).GetComponent<UISprite>().fillAmount = data_boards.display_board_hp;
            t_Intro_boards.Find("Branch_HP/Detail_Label").GetComponent<UILabel>().text = Util.GetLanguageStr(20059) + data_boards.board_base_hp;
            string specialText = Util.GetLanguageStr(item.details1_id);
            t_Intro_boards.Find("Special/Label").GetComponent<UILabel>().text = specialText;
            t_Intro_boards.Find("Special/Label").gameObject.SetActive(specialText != "null");
            t_Intro_boards.Find("Special/icon_bg/icon").gameObject.SetActive(specialText != "null");
            t_Intro_boards.Find("Special/icon_bg/icon_bg").gameObject.SetActive(specialText != "null");
            t_Intro_boards.Find("Special/Detail_Label").GetComponent<UILabel>().text = Util.GetLanguageStr(item.details2_id);
        }
        else
        {
            t_Intro_others.gameObject.SetActive(true);
            t_Intro_others.GetComponent<UILabel>().text = Util.GetLanguageStr(item.details2_id);
        }
        // Hiding t_LB_Des and showing the "open" marker leaves the state that
        // ClickedIntroduceButton reads as "details open".
        t_LB_Des.gameObject.SetActive(false);
        t_ShowItem.Find("talk/bg/Sprite (1)/Introduce_button/open").gameObject.SetActive(true);
    }
    private void ClickedReturn(GameObject go)
    {
        // LB_Has is hidden with the popup because it belongs to the selected item. It is not part
        // of the wealth display.
        t_ShowItem.gameObject.SetActive(false);
        m_Wealth.Find("LB_Has").gameObject.SetActive(false);
        Close();
    }

    private void ClickedShowItemMask(GameObject go)
    {
        t_ShowItem.gameObject.SetActive(false);
        m_Wealth.Find("LB_Has").gameObject.SetActive(false);
    }

    /// <summary>
    /// Fills the popup for the node go and optionally starts its display animation. The node name
    /// must be a numeric shop id, as InitShopItems sets it, or int.Parse throws. isSetNewComeIn is
    /// false when UpdatePlayerHas only needs the owned count refreshed.
    /// </summary>
    private void RefreshItem(GameObject go, bool isSetNewComeIn)
    {
        CloseDetails();
        int shopItemId = int.Parse(go.name);
        DataShopItem data = TableShopItems.Instance.GetData(shopItemId);
        //判断当前物品的解锁等级是否已经解锁，如果解锁了，则将sp_buy的颜色置成white，否则置成灰色
        if (PlayerData.Instance.Level + 2 < data.unlock_level)
        {
            return;
        }
        // An unlock_level of zero or less means no requirement, so the buy sprite stays white.
        if (data.unlock_level > 0)
        {
            if (PlayerData.Instance.Level < data.unlock_level)
            {
                bt_Buy.Find("Sprite").GetComponent<UISprite>().color = Util.ColorGray;
            }
            else
            {
                bt_Buy.Find("Sprite").GetComponent<UISprite>().color = Color.white;
            }
        }
        else
        {
            bt_Buy.Find("Sprite").GetComponent<UISprite>().color = Color.white;
        }



        // The clicked node gets its own UIPanel one depth above the popup's panel, so it draws
        // over the popup. The previous node's panel is removed first, so only one node is raised
        // at a time.
        if (last_clicked_item == null)
        {
            last_clicked_item = go.transform;
            last_clicked_item.gameObject.AddComponent<UIPanel>().depth = t_ShowItem.GetComponent<UIPanel>().depth + 1;
        }
        else
        {
            Destroy(last_clicked_item.GetComponent<UIPanel>());

            last_clicked_item = go.transform;
            last_clicked_item.gameObject.AddComponent<UIPanel>().depth = t_ShowItem.GetComponent<UIPanel>().depth + 1;
        }

        curSelectItemID = shopItemId;
        // Turning the node off and on re-runs its OnDisable and OnEnable, so its widgets
        // re-register with the UIPanel just added.
        go.SetActive(false);
        go.SetActive(true);

        t_ShowItem.gameObject.SetActive(true);
        t_ShowItem.Find("talk/LB_Title").GetComponent<UILabel>().text = Util.GetLanguageStr(data.name_id);
        // Falls back to a fixed language string when the item's description lookup returns an
        // empty string.
        string des = Util.GetLanguageStr(data.des_id) != string.Empty
            ? Util.GetLanguageStr(data.des_id) : Util.GetLanguageStr(20060);

        t_ShowItem.Find("talk/LB_Des").GetComponent<UILabel>().text = des;
        // Only the first icon and first number are shown, even for packs, which carry three of
        // each.
        t_ShowItem.Find("talk/SP_Item").GetComponent<UISprite>().spriteName = data.icon[0];
        t_ShowItem.Find("talk/LB_Count").GetComponent<UILabel>().text = Util.ConcatString("X" + data.number[0].ToString());
        t_ShowItem.Find("talk/LB_Cost").GetComponent<UILabel>().text = data.price.ToString();
        t_ShowItem.Find("talk/SP_Sprite").GetComponent<UISprite>().spriteName = data.pricetype.ToString();
        t_ShowItem.Find("talk/SP_Item").GetComponent<UISprite>().MakePixelPerfect();
        // The owned count is shown only for actor and board tabs. It is the number of entries
        // stored under the item's item_id, or 0 when the player has none.
        int has = 0;
        if (curType == EShopItemType.actor)
        {
            if (PlayerData.Instance._newActorDic.ContainsKey(data.item_id))
            {
                has = PlayerData.Instance._newActorDic[data.item_id].actorDic.Count;
            }
            m_Wealth.Find("LB_Has").gameObject.SetActive(true);
            m_Wealth.Find("LB_Has").GetComponent<UILabel>().text = string.Format(Util.GetLanguageStr(10208),has.ToString()); 
            // Only a real click spawns a new display object. A refresh after a purchase keeps the
            // current one in place.
            if (isSetNewComeIn)
            {

                SetComeIn(data);
               
            }

           
        }
        else if (curType == EShopItemType.board)
        {
            if (PlayerData.Instance._newBoardDic.ContainsKey(data.item_id))
            {
                has = PlayerData.Instance._newBoardDic[data.item_id].boardDic.Count;
            }
            m_Wealth.Find("LB_Has").gameObject.SetActive(true);
            m_Wealth.Find("LB_Has").GetComponent<UILabel>().text = string.Format(Util.GetLanguageStr(10208), has.ToString()); 
            if (isSetNewComeIn)
            {
                SetComeIn(data);
                
            }
            
        }
        else
        {
            m_Wealth.Find("LB_Has").gameObject.SetActive(false);
        }
    }

    private void ClickedItem(GameObject go)
    {

        RefreshItem(go, true);
    }

    private void ClickedBuy(GameObject go)
    {
        DataShopItem data = TableShopItems.Instance.GetData(curSelectItemID);
        // Type 7 matches EShopItemType.battle_talks. A talk the player already owns shows a
        // floating message instead of buying.
        if (data.type_id == 7 && PlayerData.Instance.HasTalk(data.item_id))
        {
            //若购从买的内容是嘲讽语，并且当前玩家已经拥有相应的嘲讽语，则不允许进行购买
           
            FloatWord.text = Util.GetLanguageStr(20036);
            return;
        }

        Util.BuyGO(data, null, 0, 0, 0);

        SystemBasis<NewBeeManager>.Instance.CheckNeeBee(80000);//日常新手任务
    }

    private void DragedItems(GameObject go)
    {

        // Plays a sound whenever a pointer drags over an item node.
        SystemBasis<AudioManager>.Instance.play(AudioFile.deathClipOfMonster0, Vector3.zero, 1f, false);
    }

    /// <summary>
    /// Each category tab does the same four steps: highlight the tab, switch curType, rebuild the
    /// list, and call SetComeIn(null). That last call sends the current display object off and
    /// hides the light.
    /// </summary>
    private void ClickedActors(GameObject go)
    {
        if (curType == EShopItemType.actor)
        {
            return;
        }
        SeletedSprite(go, ref _select_sprite);
        curType = EShopItemType.actor;
        InitShopItems();
        SetComeIn(null);
    }

    private void ClickedBoards(GameObject go)
    {
        if (curType == EShopItemType.board)
        {
            return;
        }
        SeletedSprite(go, ref _select_sprite);
        curType = EShopItemType.board;
        InitShopItems();
        SetComeIn(null);
    }

    private void ClickedDiamond(GameObject go)
    {
        if (curType == EShopItemType.diamond)
        {
            return;
        }
        SeletedSprite(go, ref _select_sprite);
        curType = EShopItemType.diamond;
        InitShopItems();
        SetComeIn(null);
    }

    private void ClickedMoney(GameObject go)
    {
        if (curType == EShopItemType.money)
        {
            return;
        }
        SeletedSprite(go, ref _select_sprite);
        curType = EShopItemType.money;
        InitShopItems();
        SetComeIn(null);
    }
    /// <summary>
    /// The pack tab is the only one that passes true, switching InitShopItems to the pack parent,
    /// prefab and spacing.
    /// </summary>
    private void ClickedPack(GameObject go)
    {
        if (curType == EShopItemType.pack)
        {
            return;
        }
        SeletedSprite(go, ref _select_sprite);
        curType = EShopItemType.pack;
        InitShopItems(true);
        SetComeIn(null);
    }

    /// <summary>
    /// The param is unused. OnPanelOpen calls this with null to fill both labels before any event
    /// arrives.
    /// </summary>
    private void UpdateWealth(EventParam param)
    {
        m_Wealth.Find("LB_Money").GetComponent<UILabel>().text = PlayerData.Instance.Money.ToString();
        m_Wealth.Find("LB_Diamond").GetComponent<UILabel>().text = PlayerData.Instance.Diamond.ToString();
    }

    /// <summary>
    /// 根据当前商店类型
    /// 加载商店相应物品
    /// 商店物品包括：牛，绳子，点心，分数和钻石
    /// 分数和钻石算牛牛币
    /// </summary>
    private void InitShopItems(bool isPack = false)
    {
        // Closes the intro panels and the popup, because the selected item may not be in the new
        // list.
        CloseDetails();

        t_ShowItem.gameObject.SetActive(false);
        m_Wealth.Find("LB_Has").gameObject.SetActive(false);

        t_ScrollViewParent.gameObject.SetActive(false);
        t_ScrollViewPackParent.gameObject.SetActive(false);

        // Packs use their own container and prefab. The pack container's parent holds the scroll
        // view, whereas normal items use t_ScrollView directly.
        Transform tmp_parent = (isPack) ? t_ScrollViewPackParent : t_ScrollViewParent;
        Transform tmp_scroll = (isPack) ? t_ScrollViewPackParent.parent : t_ScrollView;
        Transform tmp_prefab = (isPack) ? t_PackPrefab : t_ItemPrefab;
        tmp_parent.gameObject.SetActive(true);

        // Removes the selection's raised UIPanel so a hidden or reused node does not stay above
        // the popup.
        if (last_clicked_item != null)
        {
            Destroy(last_clicked_item.GetComponent<UIPanel>());
        }

        // Scrolls back to the start of the list.
        tmp_scroll.GetComponent<UIScrollView>().SetDragAmount(0, 0, false);

        //根据当前选择的商品类型，加载商品的详细信息
        List<DataShopItem> items = TableShopItems.Instance.GetShopItemsByType((int)curType);
        GameObject item = null;
        // Nodes are laid out horizontally at offset × index. For example, the third normal item (i
        // = 2) sits at x = 380, and the third pack sits at x = 1010.
        float horizonOffset = (isPack) ? 505 : 190;

        // Every child is hidden first. Actor and board nodes share t_ScrollViewParent, so nodes of
        // the other category stay in place but are hidden.
        for (int k = 0; k < tmp_parent.childCount; k++)
        {
            tmp_parent.GetChild(k).gameObject.SetActive(false);
        }

        //如果这种物品已经存在，则复用，不重复创建新的节点
        for (int i = 0; i < items.Count; i++)
        {
            // An existing child with the same shop-id name is reused, and its labels and sprites
            // are overwritten below.
            if (tmp_parent.Find(items[i].id.ToString()))
            {
                item = tmp_parent.Find(items[i].id.ToString()).gameObject;
            }
            else
            {
                item = Instantiate(tmp_prefab.gameObject) as GameObject;
                item.gameObject.SetActive(true);
            }

            if (!item.activeInHierarchy)
            {
                item.SetActive(true);
            }

            item.name = items[i].id.ToString();
            // Reparenting a new instance and resetting its scale keeps it consistent with reused
            // nodes.
            item.transform.parent = tmp_parent;
            item.transform.localScale = Vector3.one;
            item.transform.localPosition = Vector3.right * horizonOffset * i;

            // A pack node shows three contents, each from icon[n] and number[n] for n = 0–2, with
            // each icon forced to width 102 after MakePixelPerfect.
            if (isPack)
            {
                item.transform.Find("LB_Num1").GetComponent<UILabel>().text = Util.ConcatString("X", items[i].number[0].ToString());
                item.transform.Find("SP_Sprite1").GetComponent<UISprite>().spriteName = items[i].icon[0];
                item.transform.Find("SP_Sprite1").GetComponent<UISprite>().MakePixelPerfect();
                item.transform.Find("SP_Sprite1").GetComponent<UISprite>().width = 102;
                item.transform.Find("LB_Num2").GetComponent<UILabel>().text = Util.ConcatString("X", items[i].number[1].ToString());
                item.transform.Find("SP_Sprite2").GetComponent<UISprite>().spriteName = items[i].icon[1];
                item.transform.Find("SP_Sprite2").GetComponent<UISprite>().MakePixelPerfect();
                item.transform.Find("SP_Sprite2").GetComponent<UISprite>().width = 102;
                item.transform.Find("LB_Num3").GetComponent<UILabel>().text = Util.ConcatString("X", items[i].number[2].ToString());
                item.transform.Find("SP_Sprite3").GetComponent<UISprite>().spriteName = items[i].icon[2];
                item.transform.Find("SP_Sprite3").GetComponent<UISprite>().MakePixelPerfect();
                item.transform.Find("SP_Sprite3").GetComponent<UISprite>().width = 102;

                item.transform.Find("SP_CostType").GetComponent<UISprite>().spriteName = items[i].pricetype.ToString();
                item.transform.Find("LB_Cost").GetComponent<UILabel>().text = items[i].price.ToString();
            }
            else
            {
                item.transform.Find("LB_Num").GetComponent<UILabel>().text = Util.ConcatString("X", items[i].number[0].ToString());
                item.transform.Find("SP_Sprite").GetComponent<UISprite>().spriteName = items[i].icon[0];
                item.transform.Find("SP_Sprite").GetComponent<UISprite>().MakePixelPerfect();
                
                // Board icons (type 3) are forced to 120×120 after MakePixelPerfect.
                if (items[i].type_id == 3)
                {

                    item.transform.Find("SP_Sprite").GetComponent<UISprite>().width = 120;
                    item.transform.Find("SP_Sprite").GetComponent<UISprite>().height = 120;
                }
                item.transform.Find("SP_CostType").GetComponent<UISprite>().spriteName = items[i].pricetype.ToString();
                item.transform.Find("LB_Cost").GetComponent<UILabel>().text = items[i].price.ToString();
            }
            // Lock display has three states. With the player at level 5: unlock 7 is within two
            // levels, so Ban shows "7" and the sprite turns translucent. Unlock 8 hides Ban,
            // darkens the sprite and shows LB_Unknow. Unlock 5 or less shows the node normally.
            // Rows with unlock_level ≤ 0 skip this block entirely.
            if (items[i].unlock_level > 0)
            {
                if (PlayerData.Instance.Level < items[i].unlock_level)
                {
                    if (PlayerData.Instance.Level + 2 >= items[i].unlock_level)
                    {
                        item.transform.Find("Ban").gameObject.SetActive(true);
                        item.transform.Find("Ban/Label").GetComponent<UILabel>().text = items[i].unlock_level.ToString();
                        if (!isPack)
                        {
                            item.transform.Find("SP_Sprite").GetComponent<UISprite>().color = new Color32(255, 255, 255, 160);
                            item.transform.Find("LB_Unknow").gameObject.SetActive(false);
                            item.transform.Find("LB_Num").gameObject.SetActive(false);
                        }
                        else
                        {
                            for (int j = 1; j <= 3; j++)
                            {
                                item.transform.Find("SP_Sprite" + j).GetComponent<UISprite>().color = new Color32(255, 255, 255, 160);
                                item.transform.Find("LB_Unknow" + j).gameObject.SetActive(false);
                                item.transform.Find("LB_Num" + j).gameObject.SetActive(false);
                            }
                        }
                    }
                    else
                    {
                        item.transform.Find("Ban").gameObject.SetActive(false);
                        if (!isPack)
                        {
                            item.transform.Find("SP_Sprite").GetComponent<UISprite>().color = new Color32(1, 1, 1, 255);
                            item.transform.Find("LB_Unknow").gameObject.SetActive(true);
                            item.transform.Find("LB_Num").gameObject.SetActive(false);
                        }
                        else
                        {
                            for (int j = 1; j <= 3; j++)
                            {
                                item.transform.Find("SP_Sprite" + j).GetComponent<UISprite>().color = new Color32(1, 1, 1, 255);
                                item.transform.Find("LB_Unknow" + j).gameObject.SetActive(true);
                                item.transform.Find("LB_Num" + j).gameObject.SetActive(false);
                            }
                        }
                    }


                }
                else
                {
                    item.transform.Find("Ban").gameObject.SetActive(false);
                    if (!isPack)
                    {
                        item.transform.Find("SP_Sprite").GetComponent<UISprite>().color = new Color32(255, 255, 255, 255);
                        item.transform.Find("LB_Unknow").gameObject.SetActive(false);
                        item.transform.Find("LB_Num").gameObject.SetActive(true);
                    }
                    else
                    {
                        for (int j = 1; j <= 3; j++)
                        {
                            item.transform.Find("SP_Sprite" + j).GetComponent<UISprite>().color = new Color32(255, 255, 255, 255);
                            item.transform.Find("LB_Unknow" + j).gameObject.SetActive(false);
                            item.transform.Find("LB_Num" + j).gameObject.SetActive(true);
                        }
                    }

                }
            }

            // Plain assignment replaces any handler left from an earlier rebuild, so reused nodes
            // do not stack callbacks.
            UIEventListener.Get(item).onClick = ClickedItem;
            UIEventListener.Get(item).onDragOver = DragedItems;

            // The open parameter is matched against the row's item_id, not its shop id. Clearing p
            // before the click means only the first match is selected.
            if (p != null)
            {
                if (p.item_id == items[i].item_id)
                {
                    p = null;
                    ClickedItem(item);
                }
            }
          
        }

    }
    /// <summary>
    /// Runs when the player's actors or boards change. It refreshes the owned count of the selected
    /// node without respawning its display object.
    /// </summary>
    private void UpdatePlayerHas(EventParam param)
    {
        if (last_clicked_item != null)
        {
            RefreshItem(last_clicked_item.gameObject, false);
        }
    }
    #region unity functions
    public override void Awake()
    {
        base.Awake();

        // Handlers are wired once here. The data-dependent setup happens in OnPanelOpen.
        UIEventListener.Get(bt_Return.gameObject).onClick = ClickedReturn;
        UIEventListener.Get(bt_Buy.gameObject).onClick = ClickedBuy;
        UIEventListener.Get(bt_Actors.gameObject).onClick = ClickedActors;
        UIEventListener.Get(bt_Boards.gameObject).onClick = ClickedBoards;
        UIEventListener.Get(bt_Pack.gameObject).onClick = ClickedPack;
        UIEventListener.Get(t_ShowItemMask.gameObject).onClick = ClickedShowItemMask;
        UIEventListener.Get(t_ShowItem.Find("talk/bg/Sprite (1)/Introduce_button").gameObject).onClick = ClickedIntroduceButton;
        UIEventListener.Get(t_Intro_animal.Find("Rope_Damage").gameObject).onPress = PressedRopeDetails;
        UIEventListener.Get(t_Intro_animal.Find("Branch_Damage").gameObject).onPress = PressedRopeDetails;
        UIEventListener.Get(t_Intro_animal.Find("Animal_Damge").gameObject).onPress = PressedRopeDetails;
        UIEventListener.Get(t_Intro_animal.Find("Special").gameObject).onPress = PressedRopeDetails;
        UIEventListener.Get(t_Intro_boards.Find("Rope_HP").gameObject).onPress = PressedRopeDetails;
        UIEventListener.Get(t_Intro_boards.Find("Branch_HP").gameObject).onPress = PressedRopeDetails;
        UIEventListener.Get(t_Intro_boards.Find("Special").gameObject).onPress = PressedRopeDetails;

        UIEventListener.Get(m_Wealth.Find("LB_Money").gameObject).onClick = ClickedMoneyIcon;
        UIEventListener.Get(m_Wealth.Find("LB_Diamond").gameObject).onClick = ClickedDiamondIcon;
        UIEventListener.Get(_startGame.gameObject).onClick = ClickedStartGame;
        UIEventListener.Get(_toMyRoom.gameObject).onClick = ClickedMyroom;
    }

    public override void Start()
    {
        base.Start();
    }

    /// <summary>
    /// Paramter contain the following properties.
    ///		1. itemType
    /// </summary>
    public override void OnPanelOpen(UIPanelOpenParamter param)
    {
        base.OnPanelOpen(param);
        // Both handlers are registered on every open and removed in OnPanelClose, so each open
        // adds exactly one subscription.
        SystemBasis<EventManager>.Instance.RegisterEvent(EventType.EID_PlayerBaseDataChanged, UpdateWealth, false);
        SystemBasis<EventManager>.Instance.RegisterEvent(EventType.EID_PlayerActorsOrBoardsUpdate, UpdatePlayerHas, false);

        if (param != null)
        {
            // The as cast leaves p null when param is another parameter type.
            p = param as OpenParamShop;
        }
        UpdateWealth(null);
        // Resetting curType is needed because the panel object survives between opens. Without it,
        // the following ClickedActors or ClickedBoards could hit its same-type early return and
        // skip the rebuild.
        curType = EShopItemType.start;
        if (p != null)
        {
            // InitShopItems clears p once it selects the item, so the id is read from this copy.
            OpenParamShop openParam = p;
            switch (p.type)
            {
                case BeReplacedType.Animal://当有类型传入时，进入该类型的商店

                    // ClickedActors rebuilds the list, and InitShopItems may already select a node
                    // through p.
                    ClickedActors(bt_Actors.gameObject);


                    // Here openParam.item_id is used as a shop-table key. The node is then found
                    // by that row's id. GetComponentsInChildren skips inactive objects by default,
                    // so hidden nodes of other categories cannot match.
                    DataShopItem animalItem = TableShopItems.Instance.GetData(openParam.item_id);
                    // Selects the item passed in by searching the non-pack list by name.
                    var animalNodes = t_ScrollViewParent.GetComponentsInChildren<Transform>();
                    foreach (Transform node in animalNodes)
                    {
                        if (node.name == animalItem.id.ToString())
                        {
                            RefreshItem(node.gameObject, true);
                            break;
                        }
                    }
                    break;
              
                // The board case mirrors the animal case. Any other p.type matches no case, so no
                // category is loaded and curType stays start.
                case BeReplacedType.Board://当有类型传入时，进入该类型的商店

                    ClickedBoards(bt_Boards.gameObject);
                    DataShopItem boardItem = TableShopItems.Instance.GetData(openParam.item_id);
                    var boardNodes = t_ScrollViewParent.GetComponentsInChildren<Transform>();
                    foreach (Transform node in boardNodes)
                    {
                        if (node.name == boardItem.id.ToString())
                        {
                            RefreshItem(node.gameObject, true);
                            break;
                        }
                    }

                    break;
            }
        }
        else
        {
            ClickedActors(bt_Actors.gameObject);
        }
        
    }

    public override void OnPanelClose()
    {
        base.OnPanelClose();
        SystemBasis<EventManager>.Instance.UnregisterEvent(EventType.EID_PlayerBaseDataChanged, UpdateWealth, false);
        SystemBasis<EventManager>.Instance.UnregisterEvent(EventType.EID_PlayerActorsOrBoardsUpdate, UpdatePlayerHas, false);
    }
    public override void OnShow()
    {
        base.OnShow();
        // The scroll-view refresh is delayed to the end of the frame. The level bar is filled
        // immediately.
        StartCoroutine(RefreshPanel());
        RefreshLevel();

    }
    /// <summary>
    /// Fills the level bar from the exp thresholds of the current and next level. Example:
    /// thresholds 100 and 250 with Exp 160 give a fill of 60 / 150 = 0.4 and the label "60 / 150".
    /// Only the label's exp value is clamped at zero; the fill amount is not.
    /// </summary>
    private void RefreshLevel()
    {
        int curLvExp = TableExp.Instance.GetData(PlayerData.Instance.Level).upgrade_exp;
        int nextLvExp = TableExp.Instance.GetData(PlayerData.Instance.Level + 1).upgrade_exp;
        float amount = (float)(PlayerData.Instance.Exp - curLvExp) / (float)(nextLvExp - curLvExp);
        _tSP_EXP.GetComponent<UISprite>().fillAmount = amount;
        _tSP_EXP.Find("SP_LV_bg1/Label").GetComponent<UILabel>().text = PlayerData.Instance.Level.ToString();
        int expValue = PlayerData.Instance.Exp - curLvExp;
        if (expValue < 0)
        {

            expValue = 0;
        }
        _tSP_EXP.Find("EXP_Label").GetComponent<UILabel>().text = expValue.ToString()+" / "+(nextLvExp-curLvExp);
    }
    /// <summary>
    /// After waiting for the end of the frame, each scroll view that is active is turned off and
    /// on, so it re-runs its enable logic once the panel has been shown.
    /// </summary>
    private IEnumerator RefreshPanel()
    {
        yield return new WaitForEndOfFrame();
        if (t_ScrollView.gameObject.activeSelf)
        {
            t_ScrollView.gameObject.SetActive(false);
            t_ScrollView.gameObject.SetActive(true);
        }
        if (t_ScrollViewPackParent.parent.gameObject.activeSelf)
        {
            t_ScrollViewPackParent.parent.gameObject.SetActive(false);
            t_ScrollViewPackParent.parent.gameObject.SetActive(true);
        }
    }

    public override void OnHide()
    {
        base.OnHide();
    }

    public override void LateUpdate()
    {
        base.LateUpdate();
    }

    public override void Update()
    {
        base.Update();

        // Runs the display-object animation every frame.
        UpdateDisplay();
    }
    #endregion
    #region 商店动画
    /// <summary>
    /// Any current display object goes to the outgoing list; the Contains check keeps duplicates
    /// out. The light is shown only while a new item is displayed. A null item just sends the
    /// current object away.
    /// </summary>
    private void SetComeIn(DataShopItem itemInfo)
    {
        if (tCurrentComeinObj != null && !_goOutDisList.Contains(tCurrentComeinObj))
        {
            _goOutDisList.Add(tCurrentComeinObj);
        }
        _tLight.gameObject.SetActive(itemInfo != null);

        if (itemInfo == null)
            return;

        GameObject go = null;
        if (itemInfo.type_id == 2)
        {
            go = Instantiate(_tDisAnimal.gameObject, _tComPos.position, Quaternion.identity);
            DataAnimalFace dataAnimalFace = TableAnimalFace.Instance.GetData(itemInfo.item_id);
            go.SetActive(true);
            AnimalFaces animalCtrl = go.GetComponentInChildren<AnimalFaces>();
            if (animalCtrl != null)
            {
                // The arm-angle key keeps the last four digits of item_id and adds 10000. Item
                // 10203 gives 203 + 10000 = 10203, and item 20005 gives 10005. The dictionary
                // indexer throws when the key is missing.
                int armAngleKey = (itemInfo.item_id % 10000) + 10000;
                animalCtrl.InitAnimal(itemInfo.type_id, 10, 1.0f, animalCtrl.transform, dataAnimalFace, GameDefines.AnimalArmAngleInShopDic[armAngleKey]);
            }

            UISprite sprite_leg = go.transform.Find("leg").GetComponent<UISprite>();
            sprite_leg.spriteName = dataAnimalFace.hang_leg_info[0, 0];
            sprite_leg.MakePixelPerfect();

            // After MakePixelPerfect, the leg is scaled by the float in hang_leg_info[1,0]. A
            // value of 0.5 on an 80×60 sprite gives 40×30.
            sprite_leg.width = (int)(Util.ParseFloat(dataAnimalFace.hang_leg_info[1, 0]) * sprite_leg.width);
            sprite_leg.height = (int)(Util.ParseFloat(dataAnimalFace.hang_leg_info[1, 0]) * sprite_leg.height);
        }
        else if (itemInfo.type_id == 3)
        {
            go = Instantiate(_tDisBoard.gameObject, _tComPos.position, Quaternion.identity);
            DataBoards dataBoards = TableBoards.Instance.GetData(itemInfo.item_id);
            UISprite sprite = go.transform.Find("rope").GetComponent<UISprite>();
            sprite.spriteName = dataBoards.ropeIcon;
            sprite.MakePixelPerfect();

            sprite = go.transform.Find("body/SP_Board").GetComponent<UISprite>();
            sprite.spriteName = dataBoards.icon;
            sprite.MakePixelPerfect();

            sprite = go.transform.Find("body/SP_Knot").GetComponent<UISprite>();
            sprite.spriteName = dataBoards.knotIcon;
            sprite.MakePixelPerfect();
        }

        // Clones are parented next to the template and start with their "root" at _tComPos, the
        // start point of the slide in UpdateDisplay.
        go.transform.parent = _tDisAnimal.parent;
        go.transform.localScale = Vector3.one;
        go.transform.Find("root").position = _tComPos.position;
        tCurrentComeinObj = go.transform;
        go.gameObject.SetActive(true);
    }

    private void UpdateDisplay()
    {
        // The speed is chosen so the trip from _tComPos to _tDisPos takes 0.2 seconds. A distance
        // of 1.0 gives 5 units per second.
        float vx = ((_tDisPos.position - _tComPos.position).x) / 0.2f;
        if (tCurrentComeinObj != null)
        {
            // The root moves right until it reaches _tDisPos. It is then placed 0.001 past that
            // point, so the "<" test fails on later frames and the talk bubble tween starts only
            // once. While the root is moving, the bubble stays hidden.
            if (tCurrentComeinObj.transform.Find("root").position.x < _tDisPos.position.x)
            {
                tCurrentComeinObj.transform.Find("root").position +=
                    new Vector3(1, 0, 0) * vx * Time.deltaTime;
                if (tCurrentComeinObj.transform.Find("root").position.x >= _tDisPos.position.x)
                {
                    tCurrentComeinObj.transform.Find("root").position = _tDisPos.position + new Vector3(0.001f, 0, 0);
                    t_ShowItem.Find("talk").gameObject.SetActive(true);
                    t_ShowItem.Find("talk").GetComponent<TweenScale>().ResetToBeginning();
                    t_ShowItem.Find("talk").GetComponent<TweenScale>().PlayForward();
                }
                else
                {
                    t_ShowItem.Find("talk").gameObject.SetActive(false);
                }
            }

            // Vector2.Angle is unsigned, so the angle is negated when the body is left of the
            // light root. The light is then rotated about z to point at the body.
            float angle = Vector2.Angle((tCurrentComeinObj.Find("body").position - _tLightRoot.position), Vector2.down);
            if (tCurrentComeinObj.Find("body").position.x < _tLightRoot.position.x)
            {
                angle = -angle;
            }
            _tLight.rotation = Quaternion.Euler(new Vector3(_tLight.rotation.eulerAngles.x, _tLight.rotation.eulerAngles.y, angle));
        }
        else
        {
            t_ShowItem.Find("talk").gameObject.SetActive(false);
        }

        // Only the head of the outgoing list is tested each frame, so several objects are
        // destroyed one per frame. An object that had already arrived rests 0.001 past _tDisPos
        // and goes on the next frame. One still travelling keeps moving right at the same speed
        // until it reaches that point.
        if (_goOutDisList.Count > 0)
        {
            Transform go = _goOutDisList[0];
            if (go.Find("root").position.x >= _tDisPos.position.x)
            {
                _goOutDisList.RemoveAt(0);
                Destroy(go.gameObject);
            }
            foreach (var t in _goOutDisList)
            {
                t.transform.Find("root").position +=
                    new Vector3(1, 0, 0) * vx * Time.deltaTime;
            }
        }
    }
    #endregion
}
