/*
 * Lazily creates one T with Activator on first Instance access; Reset drops it so the next access
 * builds a fresh one.
 */
using System;

public class Singleton <T> where T : class, new()
{
    protected static T _instance;

    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = Activator.CreateInstance<T>();
            }
            return _instance;
        }
    }

    public static void Reset()
    {
        _instance = null;
    }
}
