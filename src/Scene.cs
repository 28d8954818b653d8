/*
 * Base for game scenes: subclasses supply the file name, readiness, type and bounds, while the
 * base routes loading through SceneLoadManager and holds one callback that runs when the scene is
 * entered.
 */
using UnityEngine;
using System;

public class Scene
{

    protected Action _scene_loaded_event;
    protected uint _sceneID;

    public uint SceneID { get { return _sceneID; } }

    public virtual string FileName
    {
        get
        {
            return string.Empty;
        }
    }

    public virtual ESceneType SceneType { get { return ESceneType.ST_End; } }

    /// <summary>
    /// 根据APK，开启内存中，以及本地的东西是否都加载完毕了
    /// </summary>
    public virtual bool Ready2Load {
        get {
            return false;
        }
    }

    /// <summary>
    /// Both conditions must hold; with the base defaults (not ready, empty FileName) nothing loads
    /// and false is returned.
    /// </summary>
    public bool Load()
    {
        if (Ready2Load == true && FileName != string.Empty)
        {
            SceneLoadManager.Instance.LoadScene(this);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Keeps one callback, replacing any earlier one; EnterScene runs it and LeaveScene drops it.
    /// </summary>
    public virtual void SetLoadedEvent(Action _event)
    {
        _scene_loaded_event = _event;
    }

    public virtual void EnterScene()
    {
        if (_scene_loaded_event != null)
        {
            _scene_loaded_event();
        }
    }

    public virtual void LeaveScene()
    {
        _scene_loaded_event = null;
    }

    public virtual void Update()
    { }

    public virtual void LateUpdate()
    { }

    /// <summary>
    /// 是否交由场景自己装载
    /// </summary>
    /// <returns>true：不由装载器装载</returns>
    public virtual bool LoadSceneManually()
    {
        return false;
    }

    public virtual Vector2 SceneMinimumPoint()
    {
        return Vector2.zero;
    }

    public virtual Vector2 SceneMaximizePoint()
    {
        return Vector2.zero;
    }


}
