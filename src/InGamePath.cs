/*
 * Enumerates start, ScreenShot and Video as 0, 1 and 2.
 */
using UnityEngine;

public enum InGamePath
{
	start = 0,
    ScreenShot,
	Video,
}
