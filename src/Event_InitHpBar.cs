/*
 * Event payload carrying an ATKAndDamage reference and an int layer.
 */
using UnityEngine;

public class Event_InitHpBar : EventParam
{
    public ATKAndDamage atk;
    public int layer;
}
