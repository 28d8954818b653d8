/*
 * Event payload holding a third-party login's identity, icon URL, name and platform id.
 */
using UnityEngine;

public class EventParamThirdPlatformLogin : EventParam
{
    public string _uid;//uID或access_Token 
    public string _urlIcon;
    public string _name;
    public int _platform_id;
}
