// Stand-in for NGUI: UIScrollBar, a value from 0 to 1 and the size of its thumb.
using System.Collections.Generic;
using UnityEngine;

public class UIScrollBar : MonoBehaviour
{
    public static UIScrollBar current;

    public List<EventDelegate> onChange = new List<EventDelegate>();

    [SerializeField] float mValue = 0f;
    [SerializeField] float mSize = 1f;

    /// <summary>The position, 0 to 1; setting it runs onChange.</summary>
    public float value
    {
        get { return mValue; }
        set
        {
            float v = Mathf.Clamp01(value);
            if (mValue == v) return;
            mValue = v;
            if (current != null) return;
            current = this;
            EventDelegate.Execute(onChange);
            current = null;
        }
    }

    /// <summary>The share of the track the thumb covers, 0 to 1.</summary>
    public float barSize
    {
        get { return mSize; }
        set { mSize = Mathf.Clamp01(value); }
    }
}
