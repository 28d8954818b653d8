using UnityEngine;

/// <summary>
/// Open the StagePanel
/// </summary>
public class OpenStageParam : UIPanelOpenParamter
{
    /// <summary>
    /// Chapter id of the stage the user wants to open
    /// </summary>
    public int chapter_id;
}
