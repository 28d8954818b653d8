/*
 * Panel listing who has claimed the currently opened red packet and how much each got, followed by
 * the sender, the total price and how many shares are claimed. Each row is cloned from t_prefab
 * and named by its user id, so a refresh finds an existing row by name and reuses it instead of
 * cloning a new one. Clicking a name requests that player's profile, taking the id from the row's
 * name. When every share is claimed, the row with the largest amount gets the maximum badge.
 * OnPanelClose destroys all rows, so each opening rebuilds the list.
 */
using System;
using UnityEngine;
using XLua;

[Hotfix(HotfixFlag.Stateless)]
public class UI_GetRedpacket : UIBasicPanel
{
    public Transform t_prefab;
    public Transform t_scrollview_parent;
    public Transform t_details;

    /// <summary>
    /// Vertical spacing between rows; row n sits n*50 below the first, so the third row is at y =
    /// -100.
    /// </summary>
    const int offset_y = 50;

    public UI_GetRedpacket()
    {
        _resID = EUIResID.UIID_RedpacketGet;
    }
    void UpdateGetPacket()
    {
        var info = PlayerData.Instance.GetCurrentOpenedPacket();
        if (info == null)
        {
            return;
        }
        var inst_trans = null as Transform;
        int best_id = 0;
        int max_money = 0;

        DataRedPacket data = null;
        // data is used later without a null check, so the packet's logicId must exist in
        // TableRedPacket.
        data = TableRedPacket.Instance.GetData(info.logicId);
        string txt_from = Util.GetLanguageStr(10170);
        string txt_from_user = Util.GetLanguageStr(10171);
        string txt_total_price = Util.GetLanguageStr(10172);
        string txt_total_num = Util.GetLanguageStr(10173);

        int index = 0;

        for (int i = 0; i < info.users.Count; i++)
        {
            inst_trans = t_scrollview_parent.Find(info.users[i].userid.ToString());
            if (inst_trans == null)
            {
                // Clones the prefab only for users who have no row yet; the click handler is
                // attached once, when the row is created.
                var inst_obj = UnityEngine.GameObject.Instantiate(t_prefab.gameObject);
                inst_obj.name = info.users[i].userid.ToString();
                inst_trans = inst_obj.transform;
                inst_trans.parent = t_scrollview_parent;
                inst_trans.localScale = Vector3.one;

                // 跳转
                UIEventListener.Get(inst_obj.transform.Find("Label_name").gameObject).onClick = ((obj) =>
                               {
                                   // The label's parent is the row, whose name is the user id, so
                                   // parsing it recovers the id.
                                   NetManager.Instance.RequestWatchOtherPlayerInfo(int.Parse(obj.transform.parent.name), string.Empty);
                               }
                               );
            }
            inst_trans.gameObject.SetActive(true);
            inst_trans.localPosition = Vector3.down * index++ * offset_y;

            inst_trans.Find("Label_name").GetComponent<UILabel>().text = string.Format(txt_from, info.users[i].username);
            inst_trans.Find("Label_num").GetComponent<UILabel>().text = info.users[i].gotmoney.ToString();

            // Strict greater-than keeps the first user on a tie; if every amount is 0, best_id
            // stays 0.
            if (info.users[i].gotmoney > max_money)
            {
                max_money = info.users[i].gotmoney;
                best_id = info.users[i].userid;
            }
            if (info.users[i].userid == PlayerData.Instance.ID)
            {
                // The player's own row gets a yellow background.
                inst_trans.Find("bg").GetComponent<UISprite>().color = new Color(1f, 0.93f, 0f);
            }
        }

        // The badge is given only when the number of claimers equals the packet's share count,
        // because until then the top amount can still change.
        if (info.users.Count == data.num)
        {
            inst_trans = t_scrollview_parent.Find(best_id.ToString());
            if (inst_trans != null)
            {
                inst_trans.Find("maximum").gameObject.SetActive(true);
            }
        }

        t_details.Find("LB_from").GetComponent<UILabel>().text = string.Format(txt_from_user, info.from_userName);
        t_details.Find("LB_totalprice").GetComponent<UILabel>().text = string.Format(txt_total_price, data.total_price);
        t_details.Find("LB_totalnum").GetComponent<UILabel>().text = string.Format(txt_total_num, info.users.Count, data.num);

        // Resets the scroll view to the top after rows are placed.
        t_scrollview_parent.parent.GetComponent<UIScrollView>().SetDragAmount(0, 0, false);
    }
    public override void Awake()
    {
        base.Awake();
    }

    public override void Start()
    {
        base.Start();
    }

    public override void OnPanelOpen(UIPanelOpenParamter param)
    {
        base.OnPanelOpen(param);
        UpdateGetPacket();
    }

    public override void OnPanelClose()
    {
        base.OnPanelClose();
        // Destroy takes effect at the end of the frame, so childCount does not shrink while this
        // loop runs and every child is reached.
        for (int i = 0; i < t_scrollview_parent.childCount; i++)
        {
            UnityEngine.GameObject.Destroy(t_scrollview_parent.GetChild(i).gameObject);
        }
    }

    public override void OnShow()
    {
        base.OnShow();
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
    }
}
