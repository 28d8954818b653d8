/*
 * Supplies the platform folder segment for resources; it always returns "/ANDROID/".
 */
using UnityEngine;
/// <summary>
/// 平台资源路径
/// </summary>
public class PlatformManifest
{
    public static string GetPlatFormPath()
    {
        string path = string.Empty;
        path = "/ANDROID/";//目前我们只考虑Android
        return path;
    }
}
