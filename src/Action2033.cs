/// <summary>
/// Fetches the chat talk list as one string, talks_str, and passes it unparsed to
/// PlayerData.UpdateTalks; the request carries no parameters.
/// </summary>
public class Action2033 : GameAction {
	private ActionResult actionResult;

	public Action2033():base((int)ActionID.Action2033){
	}
	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
	}
	protected override void DecodePackage(NetReader reader)
	{
        actionResult = new ActionResult();
        actionResult["talks_str"] = reader.readString();
    }
	public override ActionResult GetResponseData()
	{
        PlayerData.Instance.UpdateTalks(actionResult.Get<string>("talks_str"));
		return actionResult;
	}
}
