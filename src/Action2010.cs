/// <summary>
/// Handler for message 2010: the friend list: each friend is added to the local list, as Action2011 does for one.
/// </summary>
public class Action2010 : GameAction
{
	private ActionResult actionResult;

	public Action2010()
		: base(2010)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
	}

	protected override void DecodePackage(NetReader reader)
	{
		this.actionResult = new ActionResult();
		// The count sizes the array. With 0 friends the loop below adds nothing, but the update
		// event is still sent.
		int num = reader.getInt();
		ActionResult[] array = new ActionResult[num];
		for (int i = 0; i < num; i++)
		{
			ActionResult item = new ActionResult();
			// Each friend record is read between recordBegin and recordEnd in a fixed field order,
			// with the online flag as one byte.
			reader.recordBegin();
			item["id"] = reader.getInt();
			item["name"] = reader.readString();
			// Any nonzero byte means online.
			item["b_online"] = reader.getByte() != 0;
			item["win_total"] = reader.getInt();
			item["lose_total"] = reader.getInt();
			item["grade_id"] = reader.getInt();
			item["score"] = reader.getInt();
			reader.recordEnd();
			array[i] = item;
		}
		this.actionResult["Children_1"] = array;
	}

	public override ActionResult GetResponseData()
	{
		foreach (ActionResult item in this.actionResult.Get<ActionResult[]>("Children_1"))
		{
			// The two zeros fill the AddFriend parameters between name and win_total, because this
			// reply carries no values for them.
			PlayerData.Instance.AddFriend(item.Get<int>("id"), item.Get<string>("name"), 0, 0, item.Get<int>("win_total"), item.Get<int>("lose_total"),
				item.Get<bool>("b_online"), item.Get<int>("grade_id"), item.Get<int>("score"));
		}
		// EID_UpdateFriends is sent once, after every friend has been added, rather than once per
		// friend.
		SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_UpdateFriends, null);
		return this.actionResult;
	}
}
