/*
 * Shows a feedback button once the PlayerPrefs value NEWBEE_IS_DONE equals 1. A click opens the
 * in-game feedback panel or the Helpshift FAQs, depending on GameDefines.BAN_HELPSHIFT, and
 * collapses the FR_Talk bubble. The EID_FeedbackPopText event makes that bubble pop open through
 * its TweenScale.
 */
using UnityEngine;

public class FeedbackButton : MonoBehaviour {

    void Awake()
    {
        // Paired with the unregister in OnDestroy, so the listener stays registered even after
        // Start deactivates the button.
        SystemBasis<EventManager>.Instance.RegisterEvent(EventID.EID_FeedbackPopText, ShowIntro);
    }

    void OnDestroy()
    {
        SystemBasis<EventManager>.Instance.UnregisterEvent(EventID.EID_FeedbackPopText, ShowIntro);
    }
        
	void Start () {
        UIEventListener.Get(gameObject).onClick = delegate(GameObject g)
        {
			
			if(GameDefines.BAN_HELPSHIFT)
			{
			SystemBasis<UIFactory>.Instance.PushGamePanel(EUIResID.UIID_Feedback);
			}
			else
			{
				SystemBasis<HelpshiftManager>.Instance.ShowFAQs();
			}
			
            // Setting the scale to zero undoes the TweenScale that ShowIntro plays forward.
            if(transform.Find("FR_Talk"))
                transform.Find("FR_Talk").localScale = Vector3.zero;
        };

        // GetInt returns 0 for a missing key, so the button stays hidden until the value 1 is
        // stored.
        bool isNewBeeDone = PlayerPrefs.GetInt("NEWBEE_IS_DONE") == 1;
        gameObject.SetActive(isNewBeeDone);
	}

    private void ShowIntro(EventParam p)
    {
        if(transform.Find("FR_Talk"))
        {
            transform.Find("FR_Talk").GetComponent<TweenScale>().PlayForward();
        }
    }
}
