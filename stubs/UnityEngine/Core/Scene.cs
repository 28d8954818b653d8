// Stand-in for the Unity engine: AsyncOperation and the scene handle.
namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get { return isDone ? 1f : 0f; } }
        public bool allowSceneActivation { get; set; } = true;
        public int priority { get; set; }
    }
}

namespace UnityEngine.SceneManagement
{
}
