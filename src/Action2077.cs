/// <summary>
/// Handler for message 2077: the player's location: the province stored.
/// </summary>
public class Action2077 : GameAction
{
	private ActionResult actionResult;

	public Action2077()
		: base(2077)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		// The location goes out as a string, and the reply sends back the string that was stored.
		writer.writeString("str_locate", actionParam.Get<string>("str_locate"));
	}

	protected override void DecodePackage(NetReader reader)
	{
		this.actionResult = new ActionResult();
		this.actionResult["str_locate"] = reader.readString();
	}

	public override ActionResult GetResponseData()
	{
		// NetManager receives the stored province on every GetResponseData call, before the result
		// is returned.
		NetManager.Instance.RecievePlayerProvince(this.actionResult.Get<string>("str_locate"));
		return this.actionResult;
	}
}
