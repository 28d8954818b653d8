/*
 * Drives one floating number label. Awake caches the label and its tweens. Show sets the text,
 * places the label and plays the fade, the x and y drift and an optional scale tween. When the
 * fade finishes, Hide clears the label, returns it to FloatDamage's pools, rewinds the tweens and
 * parks it off screen. While a target is set, Update pins the root to the target's converted
 * position every frame.
 */
using UnityEngine;

public class FloatDamageItem : MonoBehaviour
{
    UILabel mLabel;
    TweenAlpha mTAlpha;
    TweenPosition mTPositionX;
    TweenPosition mTPositionY;
    TweenScale mTweenscale;
    public EFloatDamageType type;
    int defautFontSize=60;

    static Vector3 kStartPosition = Vector3.zero;
    public Transform target;
    void Awake()
    {
        mLabel = GetComponentInChildren<UILabel>();
        mTAlpha = GetComponent<TweenAlpha>();
        // Needs at least two TweenPosition components on this object or its children. The first
        // found drives the x drift and the second drives the y drift.
        UITweener[] tweens = GetComponentsInChildren<TweenPosition>();
        mTPositionX = (TweenPosition)tweens[0];
        mTPositionY = (TweenPosition)tweens[1];
        mTweenscale = GetComponent<TweenScale>();

        // The end of the fade ends the display, because its completion calls Hide, which recycles
        // this item.
        mTAlpha.onFinished.Add(new EventDelegate(Hide));
        // The prefab's font size is the base that SetFontSize multiplies.
        defautFontSize = mLabel.fontSize;
    }

    string damage
    {
        set
        {
            // x2 and limit labels keep their prefab text. Only the other types show the number,
            // and Hide's empty string is skipped for these three as well.
            if (type != EFloatDamageType.x2 && type != EFloatDamageType.limitAttack && type != EFloatDamageType.limitTrundle)
            {
                mLabel.text = value;
            }
        }
    }
    /// <summary>
    /// coe multiplies the prefab size and the result is truncated. For example, 1.5 on a base of 60
    /// gives 90, and 0.99 on 60 gives 59.
    /// </summary>
    public void SetFontSize(float coe)
    {
        float fontsize = this.defautFontSize;
        mLabel.fontSize = (int)(coe * fontsize);
    }
    public void SetFontColor(Color _colUp ,Color _colDown)
    {
        mLabel.gradientBottom = _colDown;
        mLabel.gradientTop = _colUp;
    }
    void TweenReset()
    {
        mTAlpha.ResetToBeginning();

        mTPositionX.from = kStartPosition;
        mTPositionX.to = kStartPosition;
        mTPositionX.ResetToBeginning();

        mTPositionY.from = kStartPosition;
        mTPositionY.to = kStartPosition;
        mTPositionY.ResetToBeginning();
        if (mTweenscale != null)
        {
            mTweenscale.ResetToBeginning();
        }
        // Hides the money icon again after use; Show turns it back on for money labels.
        if (type == EFloatDamageType.money_add && transform.Find("offset_x/offset_y/Sprite"))
        {
            transform.Find("offset_x/offset_y/Sprite").GetComponent<UISprite>().enabled = false;
        }
    }

    void PlayTAlpha()
    {
        mTAlpha.PlayForward();
    }

    /// <summary>
    /// Untargeted show: the root is placed at bornPos, and the two tweens drift from zero to
    /// (x,0,0) and to (0,y,0).
    /// </summary>
    public void Show(int nDamage, EFloatDamageType Etype, Vector3 bornPos, float x, float y)
    {
        type = Etype;
        damage = nDamage.ToString();

        transform.position = bornPos;

        mTPositionX.from = Vector3.zero;
        mTPositionX.to = new Vector3(x, 0, 0);

        mTPositionY.from = Vector3.zero;
        mTPositionY.to = new Vector3(0, y, 0);

        mTAlpha.PlayForward();
        mTPositionX.PlayForward();
        mTPositionY.PlayForward();
        if (mTweenscale != null)
        {
            mTweenscale.PlayForward();
        }
        if ( Etype == EFloatDamageType.money_add && transform.Find("offset_x/offset_y/Sprite"))
        {
            transform.Find("offset_x/offset_y/Sprite").GetComponent<UISprite>().enabled = true;
        }
        // Clearing the target stops Update from following a transform left over from an earlier
        // targeted use of this pooled item.
        target = null;
    }

    public void Show(int nDamage, EFloatDamageType Etype, Transform target, Vector3 offset, float x, float y)
    {
        type = Etype;
        damage = nDamage.ToString();

        // The offset is applied once here. From the next frame on, Update replaces the position
        // with the target's converted position.
        transform.position = target.position + offset;

        mTPositionX.from = Vector3.zero;
        mTPositionX.to = new Vector3(x, 0, 0);

        mTPositionY.from = Vector3.zero;
        mTPositionY.to = new Vector3(0, y, 0);

        this.target = target;

        mTAlpha.PlayForward();
        mTPositionX.PlayForward();
        mTPositionY.PlayForward();
        if (mTweenscale != null)
        {
            mTweenscale.PlayForward();
        }
        if (Etype == EFloatDamageType.money_add && transform.Find("offset_x/offset_y/Sprite"))
        {
            transform.Find("offset_x/offset_y/Sprite").GetComponent<UISprite>().enabled = true;
        }
    }



    /// <summary>
    /// Runs when the fade finishes, or when FloatDamage replaces this label on its target. type is
    /// still set when TweenReset checks for the money icon. The item stays active and is parked at
    /// x 10000 instead of being deactivated.
    /// </summary>
    public void Hide()
    {
        damage = string.Empty;
        target = null;
        FloatDamage.RecyleFloatWord(this);
        TweenReset();
        transform.localPosition = new Vector3(10000, 0, 0);
    }

    void Update()
    {
        if (target != null)
        {
            transform.position = CameraManager.Instance.GetWorldPosToNGUIWorldPos(target.position);
        }
    }
    bool display { get { return gameObject.activeSelf; } }

}
