/// <summary>
/// Handler for message 2052: use a red packet; the reply holds the player's packets left.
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
		Action2117.ReadPackets(reader);
	}

	public override ActionResult GetResponseData()
	{
		SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_UpdateRedPacket, null, false);
		return this.actionResult;
	}
}
