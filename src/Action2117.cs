/// <summary>
/// Handler for message 2117: buy a red packet; the reply holds the player's packets.
/// </summary>
public class Action2117 : GameAction
{
	private ActionResult actionResult;

	public Action2117()
		: base(2117)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
	}

	protected override void DecodePackage(NetReader reader)
	{
		this.actionResult = new ActionResult();
		this.actionResult["result"] = reader.getInt();
		ReadPackets(reader);
	}

	/// <summary>
	/// The player's red packets that follow the result: a count, then id and logic id records.
	/// </summary>
	public static void ReadPackets(NetReader reader)
	{
		int num = reader.getInt();
		PlayerData.Instance.redPacketList.Clear();
		for (int i = 0; i < num; i++)
		{
			reader.recordBegin();
			PlayerData.RedPacketData packet = new PlayerData.RedPacketData();
			packet.id = reader.getInt();
			packet.logic_id = reader.getInt();
			reader.recordEnd();
			PlayerData.Instance.redPacketList.Add(packet);
		}
	}

	public override ActionResult GetResponseData()
	{
		SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_UpdateRedPacket, null, false);
		return this.actionResult;
	}
}
