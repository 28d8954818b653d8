/*
 * Event payload carrying two flags and a followTarget Transform, which may be null.
 */
using UnityEngine;

public class EventParamShowPushBack : EventParam
{
    public bool isShow;
    public bool isLeft;
    public Transform followTarget;
}
