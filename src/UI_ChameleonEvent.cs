/*
 * Shows the chameleon event panel in either a reminder mode or a full mode. OnPanelOpen hides
 * every section, then shows only the countdown reminder when a parameter is passed, or calls
 * RefreshUI otherwise. RefreshUI chooses between the active and ended views and decides which of
 * the get, equip and play buttons to show. A per-second tick, registered on open and removed on
 * close, keeps the reminder's countdown current.
 */
using System;
using UnityEngine;

// 变色龙活动面板
public class UI_ChameleonEvent : UIBasicPanel
{
    public Transform tEventActive;
    public Transform tEventEnd;
    public Transform tGet98;
    public Transform tGet97;
    public Transform tGet;
    public Transform tEquip;
    public Transform tPlay;
    public Transform tRemind;

    public UI_ChameleonEvent()
    {
        _resID = EUIResID.UIID_ChameleonEvent;
    }

    public override void Awake()
    {
        base.Awake();

        UIEventListener.Get(tGet.gameObject).onClick = this.OnClickGet;
        UIEventListener.Get(tEquip.gameObject).onClick = (_) =>
        {
            // Pops this panel before pushing the next one, so the event panel is not left
            // underneath it.
            SystemBasis<UIFactory>.Instance.PopGamePanel(_resID);
            SystemBasis<UIFactory>.Instance.PushGamePanel(EUIResID.UIID_MyRoomNew, null);
        };
        UIEventListener.Get(tPlay.gameObject).onClick = (_) =>
        {
            SystemBasis<UIFactory>.Instance.PopGamePanel(_resID);
            SystemBasis<UIFactory>.Instance.PushGamePanel(EUIResID.UIID_ChooseMode, null);
        };

        UIEventListener.Get(tGet97.Find("BT_Get").gameObject).onClick = (_) =>
        {
            // Both reward buttons report the same analytics event; only the type ID sent to the
            // server differs.
            NetManager.Instance.RequestGetChameleon(10097);
            SystemBasis<RYDataAnalyticsManager>.Instance.OnEvent(RYDataAnalyticsManager.Point.Event_GetChameleon.ToString());
        };
        UIEventListener.Get(tGet98.Find("BT_Get").gameObject).onClick = (_) =>
        {
            NetManager.Instance.RequestGetChameleon(10098);
            SystemBasis<RYDataAnalyticsManager>.Instance.OnEvent(RYDataAnalyticsManager.Point.Event_GetChameleon.ToString());
        };

        UIEventListener.Get(tRemind.Find("BT_Get").gameObject).onClick = (_) =>
        {
            Close();
        };
    }

    public override void OnPanelOpen(UIPanelOpenParamter param)
    {
        base.OnPanelOpen(param);

        // Must stay paired with the UnregisterEvent in OnPanelClose, or Ticking keeps running
        // after the panel closes.
        SystemBasis<EventManager>.Instance.RegisterEvent(EventID.EID_SecondTicking, Ticking);

        tGet98.gameObject.SetActive(false);
        tGet97.gameObject.SetActive(false);
        tEventEnd.gameObject.SetActive(false);
        tEventActive.gameObject.SetActive(false);
        tRemind.gameObject.SetActive(false);

        // Any non-null parameter selects reminder mode; its contents are not read.
        if (param != null)
        {
            tRemind.Find("LB_TimeLeft").GetComponent<UILabel>().text = Util.GetTime(Util.GetChameleonEventRestTime());
            tRemind.gameObject.SetActive(true);
        }
        else
        {
            RefreshUI();
        }
    }

    public override void OnPanelClose()
    {
        base.OnPanelClose();

        SystemBasis<EventManager>.Instance.UnregisterEvent(EventID.EID_SecondTicking, Ticking);
    }

    void Ticking(EventParam p)
    {
        // Updates the reminder label even when only the full view is showing, since the handler
        // runs whenever the panel is open.
        tRemind.Find("LB_TimeLeft").GetComponent<UILabel>().text = Util.GetTime(Util.GetChameleonEventRestTime());
    }

    void RefreshUI()
    {
        int seconds = Util.GetChameleonEventRestTime();
        bool dayon = seconds > 0;

        if (dayon)
        {
            tEventActive.gameObject.SetActive(true);

            string str = string.Empty;
            // Over one day, whole days are shown: 200000 s gives 2.
            if (seconds > 86400)
            {
                str = string.Format(Util.GetLanguageStr(440267), seconds / 86400);
            }
            else
            {
                // One hour is subtracted before display, so 7200 s gives 1. 5000 s gives 0, which
                // falls through to minutes: 83 + 1 = 84.
                int hour = seconds / 3600 - 1;
                if (hour > 0)
                {
                    str = string.Format(Util.GetLanguageStr(440268), hour);
                }
                else
                {
                    int min = seconds / 60 + 1;
                    str = string.Format(Util.GetLanguageStr(440269), min);
                }
            }

            DateTime endTime = new DateTime(GameDefines.ChameleonEventEndTime[0], 
                GameDefines.ChameleonEventEndTime[1], GameDefines.ChameleonEventEndTime[2], 0, 0, 0, DateTimeKind.Utc);
            tEventActive.Find("FR_Panel_3/FR_Right/LB_TimeLeft").GetComponent<UILabel>().text = str;
            // Shows the day before the configured UTC end date, as day/month.
            tEventActive.Find("FR_Panel_3/FR_Left/LB_TimeLeft").GetComponent<UILabel>().text = string.Format(Util.GetLanguageStr(440333), endTime.AddDays(-1).ToString("dd/MM"));

            // Counts as gained only when the server flag is set and at least one of the two
            // chameleon types is owned.
            bool gained = PlayerData.Instance.bGainChameleon && (PlayerData.Instance.GetAnimalCount(10097) > 0 || PlayerData.Instance.GetAnimalCount(10098) > 0);

            bool haveEquiped = false;
            var formation = PlayerData.Instance.GetCurrentPlayerFormation();
            foreach (var item in formation.actorsDic)
            {
                if (item.Value.TypeID == 10098
                    || item.Value.TypeID == 10097)
                {
                    haveEquiped = true;
                    break;
                }
            }
            
            // Exactly one button shows: Get when not gained, Play when gained and in the current
            // formation, and Equip when gained but not in it.
            tGet.gameObject.SetActive(!gained);
            tPlay.gameObject.SetActive(gained && haveEquiped);
            tEquip.gameObject.SetActive(gained && !haveEquiped);
        }
        else
        {
            tEventEnd.gameObject.SetActive(true);
        }
    }

    void OnClickGet(GameObject go)
    {
        // An A/B value of "1" reveals the 10097 offer and "2" the 10098 offer. If the key is
        // absent or holds any other value, neither offer shows, yet the active view is still
        // hidden.
        if (GameDefines.ABTestDic.ContainsKey(ABTestStrings.chameleon_random_test)
                && GameDefines.ABTestDic[ABTestStrings.chameleon_random_test] == "1")
        {
            tGet97.gameObject.SetActive(true);
        }
        else if (GameDefines.ABTestDic.ContainsKey(ABTestStrings.chameleon_random_test)
            && GameDefines.ABTestDic[ABTestStrings.chameleon_random_test] == "2")
        {
            tGet98.gameObject.SetActive(true);
        }

        tEventActive.gameObject.SetActive(false);
    }
}
