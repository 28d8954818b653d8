using UnityEngine;

/// <summary>
/// A UI action reported to the newbee guide: the handler name (e.g. "OnClick") and the full path of
/// the object it came from.
/// </summary>
public class NewbeeGuidanceEvent : EventParam
{
    public string _fun_name;
    public string _button_path;
}
