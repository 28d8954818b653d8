/// <summary>
/// Asks the server to remove a friend by role_id. The reply echoes the id, which GetResponseData
/// deletes from PlayerData before raising EID_UpdateFriends, so views redraw from the shortened
/// list.
/// </summary>
public class Action2012 : GameAction
{
	private ActionResult actionResult;

	public Action2012():base((int)ActionID.Action2012){
	}
	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		writer.writeInt32("role_id", actionParam.Get<int>("role_id"));
	}
	protected override void DecodePackage(NetReader reader)
	{
        actionResult = new ActionResult();

        actionResult["role_id"] = reader.getInt();
    }
	public override ActionResult GetResponseData()
	{
        PlayerData.Instance.DeleteFriend(actionResult.Get<int>("role_id"));
        SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_UpdateFriends, null);
        return actionResult;
	}
}
