/// <summary>
/// Handler for message 2040: upload a record's url.
/// </summary>
public class Action2040 : GameAction
{
	private ActionResult actionResult;

	public Action2040()
		: base(2040)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		// Both strings go out in this order, URLPath then battle_key, each read from actionParam
		// under the key it is sent with.
		writer.writeString("URLPath", actionParam.Get<string>("URLPath"));
		writer.writeString("battle_key", actionParam.Get<string>("battle_key"));
	}

	protected override void DecodePackage(NetReader reader)
	{
		this.actionResult = new ActionResult();
		// Only the result int comes back, and GetResponseData returns it untouched.
		this.actionResult["result"] = reader.getInt();
	}

	public override ActionResult GetResponseData()
	{
		return this.actionResult;
	}
}
