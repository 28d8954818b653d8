/*
 * Static wrappers around Unity's Debug logging for errors, messages, exceptions and warnings; each
 * returns without logging when GameDefines.IS_RELEASE_BUILD is set.
 */
using System;
using UnityEngine;

public class LogManager
{
	public static void LogError(object _error)
	{
		if (GameDefines.IS_RELEASE_BUILD)
		{
			return;
		}
		UnityEngine.Debug.LogError(_error);
	}

	public static void Log(string _log)
	{
		if (GameDefines.IS_RELEASE_BUILD)
		{
			return;
		}
		UnityEngine.Debug.Log(_log);
	}

	/// <summary>
	/// The int overload logs numeric values directly and keeps the same release-build check.
	/// </summary>
	public static void Log(int _log)
	{
		if (GameDefines.IS_RELEASE_BUILD)
		{
			return;
		}
		UnityEngine.Debug.Log(_log);
	}

	public static void LogException(Exception _exception)
	{
		if (GameDefines.IS_RELEASE_BUILD)
		{
			return;
		}
		UnityEngine.Debug.LogException(_exception);
	}

	public static void LogWarning(string _warning)
	{
		if (GameDefines.IS_RELEASE_BUILD)
		{
			return;
		}
		UnityEngine.Debug.LogWarning(_warning);
	}
}
