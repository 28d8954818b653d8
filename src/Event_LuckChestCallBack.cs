/*
 * Event payload carrying an int-to-int dictionary and a res string.
 */
using UnityEngine;
using System.Collections.Generic;

public class Event_LuckChestCallBack : EventParam
{
    public Dictionary<int, int> dic;
    public string res;
}
