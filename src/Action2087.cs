/*
 * Sends an isAgree flag and an id, then reads back a list of players who want to add the player as
 * a friend. DecodePackage replaces PlayerData._requestAddFriendList with RoleInfo entries built
 * from the records. GetResponseData raises EID_RequestAddFriendListChanged only when that list is
 * non-empty.
 */
using System.Collections.Generic;

public class Action2087 : GameAction
{
	private ActionResult actionResult;

	public Action2087()
		: base(2087)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		writer.writeInt32("isAgree", actionParam.Get<int>("isAgree"));
		writer.writeInt32("id", actionParam.Get<int>("id"));
	}

	protected override void DecodePackage(NetReader reader)
	{
		this.actionResult = new ActionResult();
		int count = reader.getInt();
		List<RoleInfo> requesters = new List<RoleInfo>();
		ActionResult[] children = new ActionResult[count];
		for (int i = 0; i < count; i++)
		{
			ActionResult actionResult = new ActionResult();
			reader.recordBegin();
			int id = reader.getInt();
			int sex = reader.getInt();
			string icon = reader.readString();
			string name = reader.readString();
			actionResult["id"] = id;
			actionResult["sex"] = sex;
			actionResult["icon"] = icon;
			actionResult["name"] = name;
			reader.recordEnd();
			children[i] = actionResult;
			requesters.Add(new RoleInfo
			{
				icon = icon,
				id = id,
				name = name,
				sex = sex
			});
		}
		// The list is replaced, not appended to, so a response with a count of 0 clears earlier
		// requests without raising the change event.
		PlayerData.Instance._requestAddFriendList = requesters;
		this.actionResult["Children_1"] = children;
	}

	public override ActionResult GetResponseData()
	{
		if (PlayerData.Instance._requestAddFriendList.Count != 0)
		{
			SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_RequestAddFriendListChanged, null, false);
		}
		return this.actionResult;
	}
}
