/*
 * Base for game systems with empty lifecycle hooks; Instance comes from Singleton<T>, so it is the
 * same object that Singleton<T>.Instance returns and is created on first use.
 */
using UnityEngine;

public class SystemBasis<T> where T:class, new()
{

    public static T Instance
    {
        get
        {
            return Singleton<T>.Instance;
        }
    }

    public virtual void Init()
    {

    }

    public virtual void Update()
    {


    }

    public virtual void LateUpdate()
    {

    }

    public virtual void Reset()
    {

    }

    public virtual void Release()
    {

    }

    public virtual void OnAppQuit()
    {

    }

    public virtual void OnAppPause(bool pause)
    {

    }

    public virtual void OnAppFocus(bool focus)
    {

    }


}
