// Stand-in for the Unity engine: UnityEngine.SceneManagement, which src names. The game switches its scenes
// itself (SceneLoadManager); a scene load here unloads the scene's objects at the end of the frame, keeping
// those marked DontDestroyOnLoad (Engine.UnloadScene), as a load of a scene with no saved objects would.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        static Scene active = new Scene { name = "Start" };

        public static void LoadScene(string sceneName)
        {
            Engine.AtEndOfFrame(() => { Engine.UnloadScene(); active = new Scene { name = sceneName }; });
        }
    }
}
