/*
 * Runs a timed event panel with three views: an ad/intro view, an event view listing five stages
 * with IDs 501 to 505, and a help overlay toggled from the event view. OnPanelOpen picks the
 * starting view from its parameter and registers a once-per-second tick that keeps a countdown
 * label current; OnPanelClose removes that tick, so the two must stay paired. The event's end date
 * is built from GameDefines.BellaStartEndArr entries 3, 4 and 5 as year, month and day, and every
 * countdown and stage click compares the current time against it. Clicking an unlocked stage
 * before that date fills the static GameConfige battle settings and loads a BattleScene.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using XLua;

/// <summary>
/// Marks the class for XLua hotfix injection in stateless mode.
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class UI_Bella : UIBasicPanel
{
    public Transform tAdsParent;
    public Transform tEventParent;
    public Transform tBlackMask;
    public Transform tWhat;
    public Transform tLater;
    public Transform tSendEmail;
    
    public UI_Bella()
    {
        // This ID is what the close handlers pass to PopGamePanel to remove this panel.
        _resID = EUIResID.UIID_Bella;
    }

    public override void Awake()
    {
        base.Awake();

        // The background mask and the Later button both close the panel the same way.
        UIEventListener.Get(tBlackMask.gameObject).onClick = delegate (GameObject go){
            SystemBasis<UIFactory>.Instance.PopGamePanel(_resID);
        };

        UIEventListener.Get(tLater.gameObject).onClick = delegate (GameObject go){
            SystemBasis<UIFactory>.Instance.PopGamePanel(_resID);
        };

        // Moves from the ad view to the event view, building the stage list only at this point,
        // because the ad branch of OnPanelOpen returns before RefreshEvent runs.
        UIEventListener.Get(tAdsParent.Find("BT_Play").gameObject).onClick = delegate (GameObject go){
            tAdsParent.gameObject.SetActive(false);
            tEventParent.gameObject.SetActive(true);
            RefreshEvent();

            Dictionary<string, object> eventParams = new Dictionary<string, object>();
            eventParams.Add("Start", true);
            SystemBasis<RYDataAnalyticsManager>.Instance.OnEvent(RYDataAnalyticsManager.Point.Open_BB_Event.ToString(), eventParams);
        };

        // BT_What and the overlay's own mask swap between the event view and the help overlay, so
        // only one of the two is visible at a time.
        UIEventListener.Get(tEventParent.Find("BT_What").gameObject).onClick = delegate (GameObject go){
            tEventParent.gameObject.SetActive(false);
            tWhat.gameObject.SetActive(true);
        };

        UIEventListener.Get(tWhat.Find("SP_BlackMask").gameObject).onClick = delegate (GameObject go){
            tWhat.gameObject.SetActive(false);
            tEventParent.gameObject.SetActive(true);
        };

        UIEventListener.Get(tSendEmail.gameObject).onClick = delegate (GameObject go){
            // Opens the unlock panel on top of this one with its animation turned off.
            SystemBasis<UIFactory>.Instance.PushGamePanel(EUIResID.UIID_BellaUnlock, new OpenBellaUnlockPamater() 
            {
                bShowAnimation = false,
            });
        };
    }
 
    public override void OnPanelOpen(UIPanelOpenParamter param)
    {
        base.OnPanelOpen(param);

        // Registered before the view branch, so the tick runs in both views; UpdateTime writes to
        // a label under tEventParent even while that view is hidden.
        SystemBasis<EventManager>.Instance.RegisterEvent(EventID.EID_SecondTicking, SecondTicking);

        if(param != null)
        {
            OpenUIBellaParamter openUIBellaParamter = param as OpenUIBellaParamter;
            // The ad branch returns early, skipping the analytics event and RefreshEvent below.
            if (openUIBellaParamter.bOpenAds)
            {
                RefreshAds();

                tEventParent.gameObject.SetActive(false);
                tAdsParent.gameObject.SetActive(true);
                return;
            }
        }

        {
            Dictionary<string, object> eventParams = new Dictionary<string, object>();
            eventParams.Add("Start", "false");
            SystemBasis<RYDataAnalyticsManager>.Instance.OnEvent(RYDataAnalyticsManager.Point.Open_BB_Event.ToString(), eventParams);
        }

        RefreshEvent();

        tEventParent.gameObject.SetActive(true);
        tAdsParent.gameObject.SetActive(false);
    }

    public override void OnPanelClose()
    {
        base.OnPanelClose();

        SystemBasis<EventManager>.Instance.UnregisterEvent(EventID.EID_SecondTicking, SecondTicking);
    }

    private void RefreshAds()
    {
        // A positive Sex value selects text 440003, and any other value selects 440004.
        tAdsParent.Find("LB_EventDes").GetComponent<UILabel>().text = PlayerData.Instance.Sex > 0 ? Util.GetLanguageStr(440003) : Util.GetLanguageStr(440004);

        int timeLeft;
        DateTime eventEndTime = new DateTime(GameDefines.BellaStartEndArr[3], GameDefines.BellaStartEndArr[4], GameDefines.BellaStartEndArr[5]);
        TimeSpan ts = eventEndTime - Util.GetCurrentDateTime();
        // The cast drops the fraction, so 2.7 days left shows as 2, and anything under one day
        // gives 0 and takes the ended text 440006.
        timeLeft = (int)ts.TotalDays;
        if (timeLeft <= 0)
        {
            tAdsParent.Find("LB_TimeLeft").GetComponent<UILabel>().text = Util.GetLanguageStr(440006);
        }
        else
        {
            tAdsParent.Find("LB_TimeLeft").GetComponent<UILabel>().text = string.Format(Util.GetLanguageStr(440005), timeLeft);
        }
    }

    private void RefreshEvent()
    {
        PlayerData.StageData stage503Data = PlayerData.Instance.GetStage(503);
        PlayerData.StageData stage505Data = PlayerData.Instance.GetStage(505);
        // True only when stage 505 has a record with a score above zero, which swaps the flamingo
        // art and description for their finished versions.
        bool bFinished = !(stage505Data == null || stage505Data != null && stage505Data.stage_score <= 0);
        tEventParent.Find("FR_Finished").gameObject.SetActive(bFinished);
        tEventParent.Find("FR_Flamingo").gameObject.SetActive(!bFinished);
        tEventParent.Find("LB_EventDesFinished").gameObject.SetActive(bFinished);
        tEventParent.Find("LB_EventDes").gameObject.SetActive(!bFinished);

        Transform trans = tEventParent.Find("FR_Stages");
        // Child i of FR_Stages stands for stage 501+i, and stage 500+i is the one before it.
        for (int i = 0; i < 5; i++)
        {
            PlayerData.StageData stageData = PlayerData.Instance.GetStage(501 + i);
            PlayerData.StageData lastData = PlayerData.Instance.GetStage(500 + i);
            tEventParent.Find("FR_Award_3").gameObject.SetActive(stage503Data == null || stage503Data != null && stage503Data.stage_score <= 0);
            tEventParent.Find("FR_Award_5").gameObject.SetActive(!bFinished);
            // A stage is unlocked if it is the first one or if the previous stage has a positive
            // score.
            bool bOpened = i == 0 || lastData != null && lastData.stage_score > 0;
            trans.GetChild(i).Find("FR_Locked").gameObject.SetActive(!bOpened);
            trans.GetChild(i).Find("FR_Finish").gameObject.SetActive(stageData != null && stageData.stage_score > 0);
            // Marks the next stage to play: for example, if 501 and 502 are scored and 503 is not,
            // only child 2 (stage 503) shows it; child 0 shows it whenever 501 is unscored.
            trans.GetChild(i).Find("FR_NextStage").gameObject.SetActive(lastData != null && lastData.stage_score > 0 && (stageData == null || stageData.stage_score <= 0) || (i == 0 && (stageData == null || stageData.stage_score <= 0)));
            // Uses assignment rather than +=, so calling RefreshEvent again replaces each handler
            // instead of adding another.
            UIEventListener.Get(trans.GetChild(i).gameObject).onClick = delegate (GameObject go){
                // Reads the stage from the last character of the clicked object's name, so a child
                // named with a trailing "3" maps to stage 503; the name must end in a single
                // digit.
                int stageID = int.Parse(go.name[go.name.Length - 1].ToString()) + 500;
                PlayerData.StageData lastStage = PlayerData.Instance.GetStage(stageID - 1);
                DataStage dataItem = TableStage.Instance.GetData(stageID);
                DateTime currentTime = Util.GetCurrentDateTime();
                DateTime eventEndTime = new DateTime(GameDefines.BellaStartEndArr[3], GameDefines.BellaStartEndArr[4], GameDefines.BellaStartEndArr[5]);
                if (currentTime < eventEndTime)
                {
                    // Repeats the unlock rule from the list at click time, and shows 440011 when
                    // the previous stage is unscored.
                    if (stageID == 501 || lastStage != null && lastStage.stage_score > 0)
                    {
                        Dictionary<string, object> eventParams = new Dictionary<string, object>();
                        eventParams.Add("Stage", stageID.ToString());
                        SystemBasis<RYDataAnalyticsManager>.Instance.OnEvent(RYDataAnalyticsManager.Point.BB_Stage_Start.ToString(), eventParams);


                        // These static settings are read when the battle scene loads, so they are
                        // all written before Load is called.
                        GameConfige.stageID = stageID;
                        GameConfige._gameType = (GameType)dataItem.type;
                        GameConfige._stageType = StageType.Tradition;
                        GameConfige.analysisStageID = dataItem.analysisStageID;
                        GameConfige._isPVP = false;
                        GameConfige._isClient = true;
                        GameConfige.isReplay = false;
                        GameConfige._isPlayWithAIAtLeft = true;
                        GameConfige._isPlayWithAI = false;
                        GameConfige._isNewbeeRobot = false;

                        BattleScene battleScene = new BattleScene();
                        battleScene.Load();
                    }
                    else
                    {
                        FloatWord.text = Util.GetLanguageStr(440011);
                    }
                }
                else
                {
                    // Once the end date has passed, no stage can be started and text 440013 is
                    // shown instead.
                    FloatWord.text = Util.GetLanguageStr(440013);
                }
            };
        }
    }

    private void SecondTicking(EventParam p)
    {
        UpdateTime();
    }

    private void UpdateTime()
    {
        DateTime current = Util.GetCurrentDateTime();
        DateTime eventEndTime = new DateTime(GameDefines.BellaStartEndArr[3], GameDefines.BellaStartEndArr[4], GameDefines.BellaStartEndArr[5]);
        // After the end date the label shows the ended text 440012.
        if (current > eventEndTime)
        {
            tEventParent.Find("LB_TimeLeft").GetComponent<UILabel>().text = Util.GetLanguageStr(440012);
        }
        else
        {
            TimeSpan ts = eventEndTime - current;
            // More than one full day left shows whole days, for example 1.5 days shows as 1;
            // exactly one day or less falls through to a seconds countdown, such as 3600 for one
            // hour.
            if (ts.TotalDays > 1)
            {
                tEventParent.Find("LB_TimeLeft").GetComponent<UILabel>().text = string.Format(Util.GetLanguageStr(440008), (int)(eventEndTime - current).TotalDays);
            }
            else
            {
                tEventParent.Find("LB_TimeLeft").GetComponent<UILabel>().text = Util.GetTimeSimple((int)(eventEndTime - current).TotalSeconds);
            }
        }
    }
}

/// <summary>
/// Opening parameter for the unlock panel; the Send Email button passes it with bShowAnimation set
/// to false.
/// </summary>
public class OpenBellaUnlockPamater : UIPanelOpenParamter
{
    public bool bShowAnimation;

    public OpenBellaUnlockPamater()
    {
    }
}
