/*
 * Event payload carrying an int id and an isOpen flag.
 */
using UnityEngine;

public class Event_BalloonTweenAniChanged : EventParam
{
    public int id;
    public bool isOpen;
}
