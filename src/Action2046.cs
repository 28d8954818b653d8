/// <summary>
/// Handler for message 2046: rank shop ids.
/// </summary>
public class Action2046 : GameAction
{
	private ActionResult actionResult;

	public Action2046()
		: base(2046)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		// ids is sent as a single string and useMoney as an int, and the caller's string is
		// written unchanged.
		writer.writeString("ids", actionParam.Get<string>("ids"));
		writer.writeInt32("useMoney", actionParam.Get<int>("useMoney"));
	}

	protected override void DecodePackage(NetReader reader)
	{
		this.actionResult = new ActionResult();
		// Only the result int is read back; no shop state is updated in this class.
		this.actionResult["result"] = reader.getInt();
	}

	public override ActionResult GetResponseData()
	{
		return this.actionResult;
	}
}
