// Stand-in for NGUI: UIDrawCall, a panel's batch of widgets with its render queue (no batching here: a renderer's work).
using UnityEngine;

public class UIDrawCall : MonoBehaviour
{
    public enum Clipping { None = 0, TextureMask = 1, SoftClip = 3, ConstrainButDontClip = 4 }

    public int renderQueue;
}
