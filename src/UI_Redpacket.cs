/*
 * Panel that lists the player's red packets as rows under a scroll view parent. The list is
 * rebuilt when the panel opens and whenever EID_UpdateRedPacket fires while it is open. Rows are
 * reused by child name, which equals the packet id, so ClickedSharePacket gets the id back by
 * parsing the clicked button's parent name. Sharing posts a world chat message and asks to use the
 * packet only if that send returns true.
 */
using UnityEngine;
using System.Collections.Generic;
using XLua;

[Hotfix(HotfixFlag.Stateless)]
public class UI_Redpacket : UIBasicPanel
{
    public Transform t_packets_scrollview_parent;
    public Transform prefab_redpacket;
    public Transform t_no_packet;
    public Transform bt_get_redpacket;
    /// <summary>
    /// Vertical spacing between visible rows: row n sits at y = -n * 100, so the third visible row
    /// is at -200.
    /// </summary>
    const int offset_y = 100;

    public UI_Redpacket()
    {
        _resID = EUIResID.UIID_RedpacketList;
    }


    void ClickedSharePacket(GameObject go)
    {
        int kk = -1;
        // If the parent name is not numeric, the click does nothing.
        if (int.TryParse(go.transform.parent.name, out kk))
        {
            var redpacket = PlayerData.Instance.GetRedPacket(kk);
            if (redpacket != null)
            {
                var redpacket_data = TableRedPacket.Instance.GetData(redpacket.logic_id);
                if (redpacket_data != null)
                {
                    // The packet id goes along as a string, and the packet is used only when the
                    // send reports success.
                    if (NetManager.Instance.SendWorldTalk(Util.FormatChat(WorldTalkType.RedPacket, WorldTalkContentType.start, redpacket_data.total_price), kk.ToString(), 7, GameDefines.SystemTalkBgIcon, 1))
                    {
                        
                        NetManager.Instance.RequestUseRedPacket(kk);
                        RYDataAnalyticsManager.Instance.OnEvent(RYDataAnalyticsManager.Point.Chat_HongBao_Success.ToString());
                    }
                }
            }
        }
    }

    void ClickedBuyRandomRedpacket(GameObject go)
    {
        // Logging and the purchase request happen only when the check with 60 passes.
        if (Util.RMBDiamondEnough(60))
        {
            NetManager.Instance.RequestUploadLog("Point05_DiamondtoRedPacket");
            NetManager.Instance.RequestBuyRedpacket();
        }
    }

    /// <summary>
    /// Overload with the event-handler signature so it can be registered with EventManager. The
    /// parameter is ignored.
    /// </summary>
    void UpdatePackets(EventParam param)
    {
        UpdatePackets();
    }

    void UpdatePackets()
    {
        List<PlayerData.RedPacketData> packets = PlayerData.Instance.GetPackets();

        t_no_packet.gameObject.SetActive(packets.Count == 0);

        Transform trans = null;
        DataRedPacket red = null;

        //重置坐标
        for (int i = 0; i < t_packets_scrollview_parent.childCount; ++i)
        {
            // Every existing row is first parked 1000 units to the right, so rows whose packets
            // are gone are moved out of view rather than destroyed.
            var child = t_packets_scrollview_parent.GetChild(i);
            child.localPosition = Vector3.right * 1000;
        }

        int pos_index = 0;
        for (int i = 0; i < packets.Count; ++i)
        {
            trans = t_packets_scrollview_parent.Find(packets[i].id.ToString());
            if (trans == null)
            {
                // Missing rows are created and named by id so that later refreshes find them with
                // Find.
                GameObject go = GameObject.Instantiate(prefab_redpacket.gameObject);
                go.name = packets[i].id.ToString();
                trans = go.transform;
                trans.parent = t_packets_scrollview_parent;
                trans.localScale = Vector3.one;
            }

            // Packets with logic_id 0 are hidden and do not advance pos_index, so they leave no
            // gap in the layout.
            if (packets[i].logic_id == 0)
            {
                trans.gameObject.SetActive(false);
                continue;
            }
            else
            {
                trans.gameObject.SetActive(true);
            }
            trans.localPosition = Vector3.down * pos_index * offset_y;

            red = TableRedPacket.Instance.GetData(packets[i].logic_id);
            // When the table lookup fails, the row still takes a slot, but its labels and share
            // handler are left as they were.
            if (red != null)
            {
                trans.Find("Label_price").GetComponent<UILabel>().text = red.total_price.ToString();
                trans.Find("Label_num").GetComponent<UILabel>().text = red.num.ToString();

                UIEventListener.Get(trans.Find("BT_share").gameObject).onClick = ClickedSharePacket;

            }
            pos_index++;
        }

        // Resets the drag position after the rows are laid out again.
        t_packets_scrollview_parent.parent.GetComponent<UIScrollView>().SetDragAmount(0, 0, false);
    }

    public override void Awake()
    {
        base.Awake();
        UIEventListener.Get(bt_get_redpacket.gameObject).onClick = ClickedBuyRandomRedpacket;
    }
    public override void Start()
    {
        base.Start();
    }

    public override void OnPanelOpen(UIPanelOpenParamter param)
    {
        base.OnPanelOpen(param);
        UpdatePackets();
        // Paired with the unregister call in OnPanelClose, so updates redraw the list only while
        // the panel is open.
        EventManager.Instance.RegisterEvent(EventID.EID_UpdateRedPacket, UpdatePackets);//红包数据更新
    }

    public override void OnPanelClose()
    {
        base.OnPanelClose();
        EventManager.Instance.UnregisterEvent(EventID.EID_UpdateRedPacket, UpdatePackets);//红包数据更新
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
