/*
 * Counts a UILabel from a start number to an end number in 0.05-second steps, optionally shaking
 * the object with iTween at the same time. InitNumber works out the step size and starts a
 * repeating call to Invoke. If the object is inactive at that moment, the start is stored in
 * activeAction instead. Update runs only while the object is active, so it fires that stored start
 * once the object is shown.
 */
using UnityEngine;
using System.Collections;

public class NumberAddEffect : MonoBehaviour {

    /// <summary>
    /// Deferred start queued by InitNumber while the object is inactive; Update runs it once and
    /// clears it.
    /// </summary>
    System.Action activeAction = null;
    UILabel showLabel;

    bool start_number_effect;
    int startValue;
    int endValue;
    float curValue;

    float addCount;


    private float shakeValueScale = 0.01f;
    private float shakeValuePosition = 0.02f;



    void Update () {
        if (activeAction!=null&&gameObject.activeInHierarchy)
        {
            activeAction();
            activeAction = null;
        }
    }

    public void InitNumber(int num_start, int num_end, float delay,float duration, bool shake = false)
    {
        start_number_effect = true;
        startValue = num_start;
        endValue = num_end;
        curValue = startValue;

        // The step is the total change divided by the number of 0.05-second ticks; e.g. counting
        // from 0 to 100 over 1 second gives 20 ticks of 5 each.
        float totalCount = duration / 0.05f;
        addCount = (num_end - startValue) / totalCount;
        if (showLabel == null)
        {
            showLabel = GetComponentInChildren<UILabel>();
        }
        showLabel.text = num_start.ToString();
        if (gameObject.activeInHierarchy)
        {
            // StartCoroutine fails on an inactive object, which is why the branch below defers
            // this work.
            InvokeRepeating("Invoke", delay, 0.05f);

            if (shake)
            {
                StartCoroutine(startShake(duration,delay));
            }
        }
        else
        {
            activeAction = () =>
            {
                InvokeRepeating("Invoke", delay, 0.05f);
                
                if (shake)
                {
                    StartCoroutine(startShake(duration,delay));
                }
            };
        }
    }

    void OnEnable()
    {
    }

    IEnumerator startShake(float duration,float delay)
    {
        // The shake waits for the same delay as the counting, so both start together.
        yield return new WaitForSeconds(delay);
        Hashtable hash = new Hashtable();
        hash.Add("amount", Vector3.one * shakeValueScale);
        hash.Add("time", duration);
        iTween.ShakeScale(gameObject, hash);

        Hashtable hashposition = new Hashtable();
        hashposition.Add("amount", Vector3.one *shakeValuePosition);
        hashposition.Add("time", duration);
        iTween.ShakePosition(gameObject, hashposition);
    }

    void Invoke()
    {
        if (!start_number_effect)
        {
            return;
        }
        float addValue = curValue + addCount;
        // The last step prints endValue exactly, and intermediate values are truncated for
        // display. When the end is below the start, the first tick already fails this test and
        // jumps straight to endValue.
        if (addValue < endValue)
        {
            curValue = addValue;
            showLabel.text = ((int)(curValue)).ToString();
        }
        else
        {
            showLabel.text = endValue.ToString();
            start_number_effect = false;
            CancelInvoke("Invoke");
        }
    }
}
