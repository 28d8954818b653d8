/*
 * Event payload carrying a single isOpen flag to its listeners.
 */
using UnityEngine;

public class EventSetModeTipsActiveWhenCaptureCamera : EventParam
{
    public bool isOpen;
}
