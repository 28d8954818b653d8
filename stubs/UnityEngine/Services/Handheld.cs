// Stand-in for the Unity engine: Handheld, a phone's movie player; with no screen it logs the movie and
// returns as if the player skipped it.
namespace UnityEngine
{
    public static class Handheld
    {
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
        {
            Debug.Log("Handheld.PlayFullScreenMovie: " + path + " (" + controlMode + ")");
            return true;
        }
    }

    public enum FullScreenMovieControlMode { Full = 0, Minimal = 1, CancelOnInput = 2, Hidden = 3 }
}
