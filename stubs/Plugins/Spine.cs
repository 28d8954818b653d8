// Stand-in for Spine's runtime (Spine, Spine.Unity): src names only the namespaces (UI_RankMode) and calls none of it.
namespace Spine
{
    public class AnimationState
    {
    }
}

namespace Spine.Unity
{
    public class SkeletonAnimation : UnityEngine.MonoBehaviour
    {
    }
}
