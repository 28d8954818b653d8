/// <summary>
/// Requests one player's friend entry by role_id and, from the reply, adds that player to the local
/// friend list. DecodePackage reads the reply fields in a fixed order into actionResult, which only
/// it creates, so it has to run before GetResponseData. GetResponseData then shows an invite notice
/// when flagged, calls PlayerData.AddFriend and raises EID_UpdateFriends.
/// </summary>
public class Action2011 : GameAction
{
	private ActionResult actionResult;

	public Action2011()
        : base((int)ActionID.Action2011)
    {
	}
	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		writer.writeInt32("role_id", actionParam.Get<int>("role_id"));
	}
	protected override void DecodePackage(NetReader reader)
	{
        actionResult = new ActionResult();

        actionResult["id"] = reader.getInt();
        actionResult["name"] = reader.readString();
        // Any nonzero byte counts as online; only 0 means offline.
        actionResult["b_online"] = reader.getByte() == 0 ? false : true;
        actionResult["win_total"] = reader.getInt();
        actionResult["lose_total"] = reader.getInt();
        actionResult["is_invated"] = reader.getInt();

        actionResult["grade_id"] = reader.getInt();
        actionResult["score"] = reader.getInt();
    }
	public override ActionResult GetResponseData()
	{
        int roleID = actionResult.Get<int>("id");
        // A role id of 0 or less leaves the friend list untouched and sends no event.
        if (roleID > 0)
        {
            string roleName = actionResult.Get<string>("name");
            bool isInvate = actionResult.Get<int>("is_invated") == 1;
            if (isInvate)
            {
                FloatWord.text = string.Format(Util.GetLanguageStr(20007), roleName);
            }
            PlayerData.Instance.AddFriend(actionResult.Get<int>("id"),
                actionResult.Get<string>("name"), 0, 0,
                actionResult.Get<int>("win_total"), actionResult.Get<int>("lose_total"), 
                actionResult.Get<bool>("b_online"),
                actionResult.Get<int>("grade_id"), actionResult.Get<int>("score"));
            SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_UpdateFriends, null);
        }
        return actionResult;
    }
}
