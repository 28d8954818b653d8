/// <summary>
/// Handler for message 2052: use a red packet.
/// </summary>
public class Action2052 : GameAction
{
	private ActionResult actionResult;

	public Action2052()
		: base(2052)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		writer.writeInt32("use_packet_id", actionParam.Get<int>("use_packet_id"));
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
