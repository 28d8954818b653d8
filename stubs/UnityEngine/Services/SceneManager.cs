// Stand-in for the Unity engine: the UnityEngine.SceneManagement namespace that src names. The game switches
// its scenes itself (SceneLoadManager) and calls none of its members; Engine.UnloadScene is the scene load.
namespace UnityEngine.SceneManagement
{
}
