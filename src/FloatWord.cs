/*
 * Pools and shows stacked floating text messages on a persistent UI panel. The text setter and
 * ShowText both take a label from the pool or load a new one, mark it active and show it 200 units
 * above the panel origin. They then restart the slide of every older active message so that the
 * stack moves up. Messages return through RecyleFloatWord when they hide, which moves them from
 * the active list back into the pool.
 */
using UnityEngine;
using System.Collections.Generic;

public class FloatWord : MonoBehaviour
{
    //对象池
    static List<FloatWordItem> float_words_pool = new List<FloatWordItem>();
    static List<FloatWordItem> active_wordsList = new List<FloatWordItem>();
    private static FloatWord mInst;
    static int mLastIconIndex = 0;
    public static int curIconCount = 0;

    public static void RecyleFloatWord(FloatWordItem item)
    {
        // Only text items are moved between the lists here.
        switch (item.mType)
        {
            case FloatWordItem.FloatWordType.text:
                active_wordsList.Remove(item);
                float_words_pool.Add(item);
                break;
        }
    }

    /// <summary>
    /// Write-only setter. Assigning a string shows it with no click action, a 0.5 s fade and no
    /// fade delay.
    /// </summary>
    public static string text
    {
        set{
            if (null == mInst)
            {
                Spawn();
            }

            FloatWordItem item = null;
            if (float_words_pool.Count == 0)
            {
                item = mInst.SpawnWord(FloatWordItem.FloatWordType.text);
            }
            else
            {
                item = float_words_pool[float_words_pool.Count - 1];
                float_words_pool.RemoveAt(float_words_pool.Count - 1);
            }

            if (item == null)
                return;

            active_wordsList.Add(item);
            item.Show(value, Vector3.up*200, null,0.5f,0);

            // The newest message, which is last in the list, is skipped, and earlier messages get
            // larger indexes. For example, with three active messages the first gets 2 and the
            // second gets 1, so they slide to 120 and 60 units above the start point.
            for (int i = 0; i < active_wordsList.Count-1;i++)
            {
                int idx = active_wordsList.Count - 1-i;
                active_wordsList[i].PlayTPositon(idx);
            }
        }
    }

    public static void ShowText(string content, System.Action on_clicked, float duration = 8f)
    {
        if (null == mInst)
        {
            Spawn();
        }

        FloatWordItem item = null;
        if (float_words_pool.Count == 0)
        {
            item = mInst.SpawnWord(FloatWordItem.FloatWordType.text);
        }
        else
        {
            item = float_words_pool[float_words_pool.Count - 1];
            float_words_pool.RemoveAt(float_words_pool.Count - 1);
        }

        if (item == null)
            return;

        active_wordsList.Add(item);
        // The fade delay is duration minus 0.5 s and the fade itself lasts 0.5 s. The default of 8
        // gives a 7.5 s delay.
        item.Show(content, Vector3.up * 200, on_clicked, 0.5f, (duration-0.5f));

        for (int i = 0; i < active_wordsList.Count - 1; i++)
        {
            int idx = active_wordsList.Count - 1 - i;
            active_wordsList[i].PlayTPositon(idx);
        }
    }

    static int mDelayAdd = 0;
    static bool mfightScence = false;
    public static void DelayFightScene()
    {
        mfightScence = true;
    }
    void FinishedShow()
    {
    }

    /// <summary>
    /// Creates the manager under the UI root, on the root's layer, and keeps it across scene loads.
    /// Its panel is set to depth 105 and constrains without clipping.
    /// </summary>
    static void Spawn()
    {
        GameObject obj = new GameObject("FloatObjectManage");
        obj.transform.parent = SystemBasis<UIFactory>.Instance.root.transform;
        obj.transform.localScale = Vector3.one;
        obj.transform.localPosition = Vector3.zero;
        obj.layer = SystemBasis<UIFactory>.Instance.root.layer;
        DontDestroyOnLoad(obj);

        mInst = obj.AddComponent<FloatWord>();
        UIPanel panel = obj.AddComponent<UIPanel>();
        panel.clipping = UIDrawCall.Clipping.ConstrainButDontClip;
        panel.depth = 105;
    }

    FloatWordItem SpawnWord(FloatWordItem.FloatWordType mType)
    {
        string rsPath = string.Empty;
        switch (mType)
        {
            case FloatWordItem.FloatWordType.text:
                rsPath = "Prefabs/FloatLabels/Float - Words";
                break;
        }
        
        FloatWordItem item = SystemBasis<ResourceManager>.Instance.GetResource<FloatWordItem>(rsPath, true);
        // The type is stamped on the item so that RecyleFloatWord can route it back to the right
        // pool.
        item.mType = mType;
        Util.ReturnToZero(item.gameObject, this.gameObject, true);
        return item;
    }
}
