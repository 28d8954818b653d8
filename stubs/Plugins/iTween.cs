// Stand-in for iTween: ShakeScale and ShakePosition shake the object over "time" seconds (after "delay") in the frame
// loop, by "amount" fading to zero, then put it back where it was.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    bool scale;
    Vector3 amount, origin;
    float time, delay, elapsed;
    int step;

    public static void ShakeScale(GameObject target, Hashtable args) { shake(target, args, true); }

    public static void ShakePosition(GameObject target, Hashtable args) { shake(target, args, false); }

    static void shake(GameObject target, Hashtable args, bool scale)
    {
        iTween t = target.AddComponent<iTween>();
        t.scale = scale;
        t.amount = args.Contains("amount") ? (Vector3)args["amount"] : Vector3.zero;
        t.time = args.Contains("time") ? System.Convert.ToSingle(args["time"]) : 1f;
        t.delay = args.Contains("delay") ? System.Convert.ToSingle(args["delay"]) : 0f;
        t.origin = scale ? target.transform.localScale : target.transform.localPosition;
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        if (elapsed < delay) return;
        float k = (elapsed - delay) / time;
        if (k >= 1f)
        {
            apply(origin);
            Destroy(this);
            return;
        }
        // The offset swings from side to side, one way each frame, and fades to nothing by the end.
        step++;
        float side = (step % 2 == 0 ? 1f : -1f) * (1f - k);
        apply(origin + amount * side);
    }

    void apply(Vector3 v)
    {
        if (scale) transform.localScale = v; else transform.localPosition = v;
    }
}
