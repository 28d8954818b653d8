/*
 * Event payload carrying an int id and a flyAway flag.
 */
using UnityEngine;

public class Event_CloseBalloonIcon : EventParam
{
    public int id;
    public bool flyAway;
}
