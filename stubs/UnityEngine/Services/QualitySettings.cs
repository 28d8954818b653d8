// Stand-in for the Unity engine: QualitySettings, holding what is set (there is no display to sync to).
namespace UnityEngine
{
    public static class QualitySettings
    {
        public static int vSyncCount { get; set; } = 1;
    }
}
