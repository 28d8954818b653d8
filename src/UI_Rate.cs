/*
 * Drives a three-frame review prompt: frame 1 asks like or dislike, and the answer switches to
 * frame 2 or frame 3. Each exit button writes a per-player PlayerPrefs entry keyed by
 * refuseReviews plus the player ID. The entry holds either -1 or the Ticks of a future DateTime,
 * depending on the button and, for the first close button, on a stored refusal count. Closing may
 * show a one-time mission shop message and resets the frames.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using System;

public class UI_Rate : UIBasicPanel
{
    public Transform tRateFrame1;
    public Transform tRateFrame2;
    public Transform tRateFrame3;
    public Transform tClose1;
    public Transform tClose2;
    public Transform tClose3;
    public Transform tLike;
    public Transform tUnlike;
    public Transform tRateUs;
    public Transform tRateUsUnlock;
    public Transform tMailUs;
    public Transform tSupport;
    /// <summary>
    /// Assigns the panel's resource ID at construction, before Awake runs.
    /// </summary>
    public UI_Rate()
    {
        _resID = EUIResID.UIID_Rate;
    }
    public override void Awake()
    {
        base.Awake();
        UIEventListener.Get(tLike.gameObject).onClick = go =>
        {
            tRateFrame1.gameObject.SetActive(false);
            tRateFrame2.gameObject.SetActive(true);
        };

        UIEventListener.Get(tUnlike.gameObject).onClick = go =>
        {
            // Dislike writes -1 at once, so the entry is set even if the user leaves frame 3
            // without choosing anything.
            PlayerPrefs.SetString("refuseReviews" + PlayerData.Instance.ID, "-1");
            tRateFrame1.gameObject.SetActive(false);
            tRateFrame3.gameObject.SetActive(true);
            Debug.LogError("关闭评价");
        };

        UIEventListener.Get(tClose1.gameObject).onClick = go =>
        {
            // This count is read under a key without the player ID. A count of 0 gives a 24 hour
            // delay, 1 or 2 give 48 hours, and 3 or more write -1 and leave hours at 0 so no date
            // is written. For example, a count of 2 stores the Ticks of now plus 48 hours.
            int refuseReviewsTimes = PlayerPrefs.GetInt("refuseReviewsTimes");
            int hours = 0;
            if (refuseReviewsTimes > 0)
            {
                if (refuseReviewsTimes >= 3)
                {
                    Debug.LogError("关闭评价");
                    PlayerPrefs.SetString("refuseReviews" + PlayerData.Instance.ID, "-1");
                }
                else
                {
                    hours = 48;
                }
                
            }
            else
            {
                hours = 24;
            }
            if (hours > 0)
            {
                DateTime Date = Util.GetCurrentDateTime().AddHours(hours);
                PlayerPrefs.SetString("refuseReviews" + PlayerData.Instance.ID, Date.Ticks.ToString());
                Debug.LogError("开放评价时间还有（小时）：" + Date.Subtract(Util.GetCurrentDateTime()).TotalHours);
            }
            
            Close();
        };

        UIEventListener.Get(tClose2.gameObject).onClick = go =>
        {
            // Closing from frame 2 always delays by a flat 24 hours, whatever the refusal count.
            DateTime Date = Util.GetCurrentDateTime().AddHours(24);
            PlayerPrefs.SetString("refuseReviews" + PlayerData.Instance.ID, Date.Ticks.ToString());
            Debug.LogError("开放评价时间还有（小时）：" + Date.Subtract(Util.GetCurrentDateTime()).TotalHours);
            Close();
        };

        UIEventListener.Get(tClose3.gameObject).onClick = go =>
        {
            Close();
        };

        UIEventListener.Get(tRateUsUnlock.gameObject).onClick = go =>
        {
             Application.OpenURL("https://play.google.com/store/apps/details?id=com.critterclash.android.prod");
            PlayerPrefs.SetString("refuseReviews" + PlayerData.Instance.ID, "-1");
           
                Debug.LogError("关闭评价");
            Close();
        };

        UIEventListener.Get(tRateUs.gameObject).onClick = go =>
        {
            
                Application.OpenURL("https://play.google.com/store/apps/details?id=com.critterclash.android.prod");
            PlayerPrefs.SetString("refuseReviews" + PlayerData.Instance.ID, "-1");
  
                Debug.LogError("关闭评价");

            Close();
        };

        UIEventListener.Get(tMailUs.gameObject).onClick = go =>
        {
            Close();
            SystemBasis<UIFactory>.Instance.PushGamePanel(EUIResID.UIID_Feedback);
        };

        UIEventListener.Get(tSupport.gameObject).onClick = go =>
        {
            SystemBasis<HelpshiftManager>.Instance.ShowFAQs();
            Close();
        };

        // With Helpshift banned, the support button is hidden and the other two buttons are moved
        // to sit side by side.
        if (GameDefines.BAN_HELPSHIFT)
        {
            tRateUsUnlock.transform.localPosition = new Vector3(-120, -64.8f);
            tMailUs.transform.localPosition = new Vector3(120, -64.8f);
            tSupport.gameObject.SetActive(false);
        }
    }

    public override void OnPanelClose()
    {
        base.OnPanelClose();
        // The flag is cleared before the message, so it shows only once. The current cycle's event
        // animal fills the localized text.
        if (GameConfige._ShowMissionShopNote)
        {
            GameConfige._ShowMissionShopNote = false;
            DataMissionShopExtra data = TableMissionShopExtra.Instance.GetCurCycleData();
            DataAnimals animals = TableAnimals.Instance.GetData(data.event_animal_id);
            Util.ShowMessageYesNo(TipType.Okay, string.Format(Util.GetLanguageStr(440515), Util.GetLanguageStr(animals.name_id)));
        }

        // Restores frame 1 as the only visible frame, so the next opening starts at the like or
        // dislike question.
        tRateFrame1.gameObject.SetActive(true);
        tRateFrame2.gameObject.SetActive(false);
        tRateFrame3.gameObject.SetActive(false);
    }
}
