/// <summary>
/// Sends a target role id, a delete flag and a target name, then reads back a canTalkTimeData value
/// and a list of user id and name pairs. Decoding writes these into PlayerData directly, and
/// GetResponseData raises EID_GetAWorldTalk with goToButton false.
/// </summary>
public class Action2145 : GameAction
{
	private ActionResult actionResult;

	public Action2145()
		: base(2145)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		writer.writeInt32("target_role_id", actionParam.Get<int>("target_role_id"));
		writer.writeInt32("is_delete", actionParam.Get<int>("is_delete"));
		writer.writeString("target_role_name", actionParam.Get<string>("target_role_name"), true);
	}

	protected override void DecodePackage(NetReader reader)
	{
		actionResult = new ActionResult();
		long canTalkTime = reader.getLong();
		int i = 0;
		PlayerData.Instance.canTalkTimeData = canTalkTime;
		actionResult["canTalkTimeData"] = canTalkTime;
		// The dictionary is cleared before this reply's entries are passed to UpdataBlackDic, so
		// earlier entries are dropped; a count of zero leaves it empty.
		PlayerData.Instance.blackDic.Clear();
		int count = reader.getInt();
		ActionResult[] children = new ActionResult[count];
		for (; i < count; i++)
		{
			ActionResult child = new ActionResult();
			reader.recordBegin();
			string key = reader.readString();
			string userName = reader.readString();
			child["user_id"] = key;
			child["user_name"] = userName;
			reader.recordEnd();
			children[i] = child;
			PlayerData.Instance.UpdataBlackDic(key.ToString(), userName);
		}
		actionResult["Children_1"] = children;
	}

	public override ActionResult GetResponseData()
	{
		Event_GetAWorldTalk e = new Event_GetAWorldTalk
		{
			goToButton = false
		};
		SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_GetAWorldTalk, e, false);
		return actionResult;
	}
}
