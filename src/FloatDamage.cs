/*
 * Pools and shows floating combat numbers (damage, recovery, crit, multiplier, limit and money
 * labels) on one shared NGUI panel. On first use, Spawn creates a persistent manager object with
 * its panel. Each call then takes an item from the pool for the requested type, or instantiates a
 * new one. It sizes and colours normal damage, records the item as active, and shows it at a
 * converted position or following a target. When an item hides, it calls RecyleFloatWord, which
 * moves it from the active list back to its type's pool. For normal damage, the newest label per
 * target is remembered so that the next hit on that target hides it.
 */
using UnityEngine;
using System.Collections.Generic;

public class FloatDamage : MonoBehaviour
{
    /// <summary>
    /// There is one free list per label type. Items are always taken from and returned to the end
    /// of the list, so each pool behaves as a stack.
    /// </summary>
    static List<FloatDamageItem> float_damages_pool = new List<FloatDamageItem>();
    static List<FloatDamageItem> float_recover_pool = new List<FloatDamageItem>();
    static List<FloatDamageItem> float_damages_pool_crit = new List<FloatDamageItem>();
    static List<FloatDamageItem> float_damages_pool_money_add = new List<FloatDamageItem>();
    static List<FloatDamageItem> float_damages_pool_x2 = new List<FloatDamageItem>();
    /// <summary>
    /// Items currently on screen: Spawn adds to this list and RecyleFloatWord removes from it.
    /// </summary>
    static List<FloatDamageItem> active_damagesList = new List<FloatDamageItem>();
    static List<FloatDamageItem> float_damages_pool_limitAttack = new List<FloatDamageItem>();
    static List<FloatDamageItem> float_damages_pool_limitTrundel = new List<FloatDamageItem>();
    /// <summary>
    /// Latest normal-damage label for each target transform. An entry is overwritten on the next
    /// hit and is not removed when its label is recycled.
    /// </summary>
    static Dictionary<Transform, FloatDamageItem> float_damages_dic = new Dictionary<Transform, FloatDamageItem>();
    /// <summary>
    /// Manager component on the object built by the parameterless Spawn. It stays null until the
    /// first Spawn call and is the parent of every label created by SpawnWord.
    /// </summary>
    private static FloatDamage mInst;

    /// <summary>
    /// Routes an item back to the pool that matches its current type. A type without a case here is
    /// still removed from the active list but joins no pool.
    /// </summary>
    public static void RecyleFloatWord(FloatDamageItem item)
    {
        active_damagesList.Remove(item);
        switch (item.type)
        {
            case EFloatDamageType.back_crit:
                float_damages_pool_crit.Add(item);
                break;
            case EFloatDamageType.normal:
                float_damages_pool.Add(item);
                break;
            case EFloatDamageType.recover:
                float_recover_pool.Add(item);
                break;
            case EFloatDamageType.x2:
                float_damages_pool_x2.Add(item);
                break;
            case EFloatDamageType.limitAttack:
                float_damages_pool_limitAttack.Add(item);
                break;
            case EFloatDamageType.limitTrundle:
                float_damages_pool_limitTrundel.Add(item);
                break;
            case EFloatDamageType.money_add:
                float_damages_pool_money_add.Add(item);
                break;
        }
    }

    /// <summary>
    /// nDamage:伤害值
    /// bornWorldPos世界坐标，在该世界坐标生成跳字
    /// </summary>
    public static void Spawn(int nDamage, EFloatDamageType type, Vector3 bornWorldPos, float xOffset, float yOffset, Transform target = null)
    {
        // The converted position is passed to Show. It is the spawn point when there is no target,
        // and the offset argument when there is one.
        Vector3 pos = CameraManager.Instance.GetWorldPosToNGUIWorldPos(bornWorldPos);
        if (null == mInst)
        {
            Spawn();
        }

        FloatDamageItem item = null;
        switch (type)
        {
            case EFloatDamageType.normal:
                // Hiding the previous label recycles it onto the end of float_damages_pool. The
                // pop just below therefore reuses that same label for this hit.
                if (target != null && float_damages_dic.ContainsKey(target))
                {
                    float_damages_dic[target].Hide();
                }
                if (float_damages_pool.Count == 0)
                {
                    item = mInst.SpawnWord(type);
                }
                else
                {
                    item = float_damages_pool[float_damages_pool.Count - 1];
                    float_damages_pool.RemoveAt(float_damages_pool.Count - 1);
                }
                // Damage is bucketed by dividing by a table coefficient and truncating. For
                // example, with a coefficient of 100, 4560 damage gives level 45. The curve then
                // picks the font size from that level, and 45 falls in the second colour band
                // below.
                int damageLevel = (int)(nDamage / TableUnityPower.Instance.GetData(GameManager.Instance.DamageFontSizeCOE).value);
                float fonsize = GameRoot.Root.GetComponent<CurveDefines>().Damage_FontSizeCurve.Evaluate(damageLevel);
                item.SetFontSize(fonsize);
                Color fcUp, fcDown;
                // There are four colour bands by level: 0 to 29, 30 to 249, 250 to 499, and 500 or
                // more. Negative levels from negative damage fall into the first band.
                if (damageLevel <= 29)
                {
                    fcDown = new Color(0.5f, 0.5f, 0.5f);
                    fcUp = Color.white;
                }
                else if (damageLevel <= 249)
                {
                    fcDown = new Color(1f, 0.62f, 0f);
                    fcUp = new Color(0.98f, 1f, 0f);
                }
                else if (damageLevel < 500)
                {
                    fcDown = new Color(1f, 0.25f, 0f);
                    fcUp = new Color(1f, 0.75f, 0f);
                }
                else
                {                 
                    fcDown = new Color(0.75f, 0f, 1f);
                    fcUp = Color.red;
                }
                item.SetFontColor(fcDown, fcUp);
                // Recorded so that the next normal hit on the same target can hide this label
                // first.
                if (target != null)
                {
                    if (float_damages_dic.ContainsKey(target))
                    {
                        float_damages_dic[target] = item;
                    }
                    else
                    {
                        float_damages_dic.Add(target,item);
                    }
                }
                break;
            case EFloatDamageType.recover:
                // Recovery labels are scaled with the same coefficient and curve as normal damage,
                // but they keep their prefab colours.
                if (float_recover_pool.Count == 0)
                {
                    item = mInst.SpawnWord(type);
                }
                else
                {
                    item = float_recover_pool[float_recover_pool.Count - 1];
                    float_recover_pool.RemoveAt(float_recover_pool.Count - 1);
                }
                int damageRecoverLevel = (int)(nDamage / TableUnityPower.Instance.GetData(GameManager.Instance.DamageFontSizeCOE).value);
                float fonsizeRecover = GameRoot.Root.GetComponent<CurveDefines>().Damage_FontSizeCurve.Evaluate(damageRecoverLevel);
                item.SetFontSize(fonsizeRecover);
                break;
            case EFloatDamageType.back_crit:
                // Crit, x2, limit and money labels are reused as they are, with no size or colour
                // change.
                if (float_damages_pool_crit.Count == 0)
                {
                    item = mInst.SpawnWord(type);
                }
                else
                {
                    item = float_damages_pool_crit[float_damages_pool_crit.Count - 1];
                    float_damages_pool_crit.RemoveAt(float_damages_pool_crit.Count - 1);
                }
                break;
            case EFloatDamageType.x2:
                if (float_damages_pool_x2.Count == 0)
                {
                    item = mInst.SpawnWord(type);
                }
                else
                {
                    item = float_damages_pool_x2[float_damages_pool_x2.Count - 1];
                    float_damages_pool_x2.RemoveAt(float_damages_pool_x2.Count - 1);
                }
                break;
            case EFloatDamageType.limitAttack:
                if (float_damages_pool_limitAttack.Count == 0)
                {
                    item = mInst.SpawnWord(type);
                }
                else
                {
                    item = float_damages_pool_limitAttack[float_damages_pool_limitAttack.Count - 1];
                    float_damages_pool_limitAttack.RemoveAt(float_damages_pool_limitAttack.Count - 1);
                }
                break;
            case EFloatDamageType.money_add:
                if (float_damages_pool_money_add.Count == 0)
                {
                    item = mInst.SpawnWord(type);
                }
                else
                {
                    item = float_damages_pool_money_add[float_damages_pool_money_add.Count - 1];
                    float_damages_pool_money_add.RemoveAt(float_damages_pool_money_add.Count - 1);
                }
                break;
            case EFloatDamageType.limitTrundle:
                if (float_damages_pool_limitTrundel.Count == 0)
                {
                    item = mInst.SpawnWord(type);
                }
                else
                {
                    item = float_damages_pool_limitTrundel[float_damages_pool_limitTrundel.Count - 1];
                    float_damages_pool_limitTrundel.RemoveAt(float_damages_pool_limitTrundel.Count - 1);
                }
                break;
        }

        // A null item, from a type without a case above or a spawned object without the component,
        // shows nothing and is not tracked.
        if (item == null)
            return;

        // The item stays tracked as active until its Hide hands it back through RecyleFloatWord.
        active_damagesList.Add(item);

        // Targeted items are repositioned every frame in FloatDamageItem.Update. Untargeted ones
        // move only by their own tweens.
        if (target == null)
            item.Show(nDamage, type, pos, xOffset, yOffset);
        else
            item.Show(nDamage, type, target, pos, xOffset, yOffset);
    }

    /// <summary>
    /// Builds the manager under the game root on the UI layer. Its panel is unclipped and set to
    /// depth 99, so the labels draw over panels of lower depth.
    /// </summary>
    static void Spawn()
    {
        GameObject obj = new GameObject("FloatDamageManage");
        obj.transform.parent = GameRoot.Root.gameObject.transform;
        obj.transform.localScale = Vector3.one;
        obj.transform.localPosition = Vector3.zero;
        obj.layer = LayerMask.NameToLayer("UI");
        // Kept across scene loads because every pooled label is parented under this object;
        // destroying it would leave the static pools holding destroyed items.
        DontDestroyOnLoad(obj);

        mInst = obj.AddComponent<FloatDamage>();
        UIPanel panel = obj.AddComponent<UIPanel>();
        panel.clipping = UIDrawCall.Clipping.None;
        panel.depth = 99;
    }

    /// <summary>
    /// Instantiates a fresh label prefab and parents it under the manager at unit scale. Prefab
    /// paths are set here only for the normal, recover and money_add types.
    /// </summary>
    FloatDamageItem SpawnWord(EFloatDamageType type)
    {
        string rsPath = string.Empty;
        if (type == EFloatDamageType.normal)
        {
            rsPath = "Prefabs/FloatLabels/Float - Damage_Normal";
        }
        if (type == EFloatDamageType.recover)
        {
            rsPath = "Prefabs/FloatLabels/Float - Recovery_Normal";
        }
        if (type == EFloatDamageType.money_add)
        {
            rsPath = "Prefabs/FloatLabels/Float - MoneyAdd";
        }

        FloatDamageItem item = ((GameObject)GameObject.Instantiate(Resources.Load(rsPath))).GetComponent<FloatDamageItem>();
        item.transform.parent = mInst.gameObject.transform;
        item.transform.localScale = Vector3.one;

        return item;
    }

}
