using System.Collections.Generic;
using protocol.Friend;
using protocol.SFriendServerMessage;

public class Event_GetNewRecommendFriend : EventParam
{
	/// <summary>
	/// Starts as an empty list, so handlers can iterate it without a null check.
	/// </summary>
	public List<RoleInfo> list = new List<RoleInfo>();
}
