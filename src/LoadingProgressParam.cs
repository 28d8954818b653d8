/*
 * Event argument carrying an integer loading progress passed to its constructor.
 */
using UnityEngine;

/// <summary>
/// 加载进度的事件参数
/// </summary>
public class LoadingProgressParam : EventParam
{
    public int _progress;

    public LoadingProgressParam(int progress)
    {
        _progress = progress;
    }
}
