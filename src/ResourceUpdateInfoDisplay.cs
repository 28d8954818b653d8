/*
 * Update event payload: a progress fraction, a message and update-content text.
 */
using UnityEngine;

public class ResourceUpdateInfoDisplay : EventParam
{
    public float _progress = 0f;
    public string _msg = string.Empty;
    public string _msgUpdateContent = string.Empty;
}
