// Stand-in for NGUI: UIDrawCall, a panel's batch of widgets with its render queue.
using UnityEngine;

public class UIDrawCall : MonoBehaviour
{
    public enum Clipping { None = 0, TextureMask = 1, SoftClip = 3, ConstrainButDontClip = 4 }

    public UIPanel manager;
    public int renderQueue;
    public int depthStart = int.MaxValue;
    public int depthEnd = int.MinValue;
    public Material baseMaterial;
    public Texture mainTexture;
    public readonly BetterList<UIWidget> widgets = new BetterList<UIWidget>();
}
