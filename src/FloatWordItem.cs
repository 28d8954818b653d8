/*
 * Animates one floating text message. Show sets the text, the fade timing and the start position,
 * then activates the item and plays a rotation tween. One second after the rotation finishes, the
 * fade starts. When the fade finishes, Hide returns the item to FloatWord's pool and deactivates
 * it.
 */
using UnityEngine;

public class FloatWordItem : MonoBehaviour{

    public enum FloatWordType{
        text,
    }
    public FloatWordType mType;
    UILabel mLabel;
    TweenRotation mTRotate;

    TweenAlpha mTAlpha;
    TweenPosition mTPosition;

    /// <summary>
    /// Static, so all items share it. Each Show overwrites it, and PlayTPositon and Hide use the
    /// latest value.
    /// </summary>
    static Vector3 kStartPosition = Vector3.zero;

	void Awake () {

        mLabel = GetComponent<UILabel>();
        mTRotate = GetComponent<TweenRotation>();
        mTAlpha = GetComponent<TweenAlpha>();
        mTPosition = GetComponent<TweenPosition>();

        mTRotate.onFinished.Add(new EventDelegate(OnTRotateFinish));
        mTAlpha.onFinished.Add(new EventDelegate(Hide));
	}

    string text
    {
        set
        {
            mLabel.text = value;
        }
    }

    void OnTRotateFinish()
    {
        // Starting the fade by name through Invoke is what Hide's CancelInvoke later stops.
        Invoke("PlayTAlpha", 1f);
    }


    void TweenReset()
    {
        mTAlpha.enabled = false;
        mTRotate.enabled = false;
        mTAlpha.ResetToBeginning();
        mTRotate.ResetToBeginning();
        mTPosition.from = kStartPosition;
        mTPosition.to = kStartPosition;
        mTPosition.ResetToBeginning();
    }

    void PlayTAlpha()
    {
        mTAlpha.PlayForward();
    }


    /// <summary>
    /// Slides the message from 60 units below its slot up to the slot, which is idx times 60 units
    /// above the start point. For example, idx 2 moves from start y plus 60 to start y plus 120.
    /// </summary>
    public void PlayTPositon(int idx )
    {
        Vector3 endpos = kStartPosition;
        endpos.y += idx * 60;
        transform.localPosition= endpos- Vector3.up * 60;
        mTPosition.from =transform.localPosition ;
        mTPosition.to = endpos;
        
        mTPosition.ResetToBeginning();
        mTPosition.PlayForward();
    }

    public void Show(string str, Vector3 pos, System.Action on_click, float duration, float Alphadelay)
    {
        this.text = str;
        mTAlpha.duration = duration;
        mTAlpha.delay = Alphadelay;
        gameObject.SetActive(true);
        kStartPosition = pos;
        transform.localPosition = kStartPosition;
        mTRotate.PlayForward();
        // Without a click action the collider is disabled, so the message ignores touches. With
        // one, a click runs the action and hides the message at once.
        if (on_click == null)
        {
            if (GetComponent<UIEventListener>())
                UIEventListener.Get(this.gameObject).onClick = null;
            if (GetComponent<BoxCollider>())
                GetComponent<BoxCollider>().enabled = false;
        }
        else
        {
            if (GetComponent<BoxCollider>())
                GetComponent<BoxCollider>().enabled = true;
            UIEventListener.Get(this.gameObject).onClick = delegate(GameObject go)
            {
                on_click();
                Hide();
            };
        }
    }

    public void Hide()
    {
        this.text = string.Empty;
        FloatWord.RecyleFloatWord(this);
        gameObject.SetActive(false);
        TweenReset();
        transform.localPosition = kStartPosition;

        // Cancels a pending fade so that a reused item cannot start fading from a timer left over
        // from an earlier showing.
        this.CancelInvoke("PlayTAlpha");

    }

    bool display
    {
        get
        {
            return gameObject.activeSelf;
        }
    }
}
