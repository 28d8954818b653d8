/// <summary>
/// Handler for message 2053: get a red packet.
/// </summary>
public class Action2053 : GameAction
{
	private ActionResult actionResult;

	public Action2053()
		: base(2053)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		writer.writeInt32("packet_id", actionParam.Get<int>("packet_id"));
	}

	protected override void DecodePackage(NetReader reader)
	{
		this.actionResult = new ActionResult();
		this.actionResult["result"] = reader.getInt();
	}

	public override ActionResult GetResponseData()
	{
		return this.actionResult;
	}
}
