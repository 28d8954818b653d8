/*
 * Decodes a list of recommended friends and announces it while decoding. Each record goes both
 * into a child ActionResult under Children_1 and into a RoleInfo. The RoleInfo list is sent with
 * EID_GetRecommendFriend from DecodePackage itself, so GetResponseData only returns the stored
 * result.
 */
using System.Collections.Generic;

public class Action2084 : GameAction
{
	private ActionResult actionResult;

	public Action2084()
		: base(2084)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
	}

	protected override void DecodePackage(NetReader reader)
	{
		this.actionResult = new ActionResult();
		int count = reader.getInt();
		ActionResult[] children = new ActionResult[count];
		List<RoleInfo> recommendedFriends = new List<RoleInfo>();
		for (int i = 0; i < count; i++)
		{
			ActionResult actionResult = new ActionResult();
			reader.recordBegin();
			// Fields are read in the order id, sex, icon, name, and this order must match the
			// packet; the ActionResult key names don't affect decoding.
			int roleId = reader.getInt();
			int roleSex = reader.getInt();
			string icon = reader.readString();
			string name = reader.readString();
			actionResult["role_id"] = roleId;
			actionResult["role_sex"] = roleSex;
			actionResult["role_icon"] = icon;
			actionResult["role_name"] = name;
			reader.recordEnd();
			children[i] = actionResult;
			recommendedFriends.Add(new RoleInfo
			{
				icon = icon,
				id = roleId,
				name = name,
				sex = roleSex
			});
		}
		this.actionResult["Children_1"] = children;
		SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_GetRecommendFriend, new Event_GetNewRecommendFriend
		{
			list = recommendedFriends
		}, false);
	}

	public override ActionResult GetResponseData()
	{
		return this.actionResult;
	}
}
