/*
 * Open parameter carrying a friend flag plus the selected friend's id and level.
 */
using UnityEngine;

public class UIOpenFriendBattle : UIPanelOpenParamter
{
    public bool isFriend;
    public int curSelectFriendID;
    public int curSelectFriendLevel;
}
