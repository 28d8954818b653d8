/// <summary>
/// Handler for message 2053: grab a red packet shared to world chat; the reply holds the packet and who got how much.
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
		PlayerData.OpenedPacketData packet = new PlayerData.OpenedPacketData();
		packet.id = reader.getInt();
		packet.logicId = reader.getInt();
		packet.from_userName = reader.readString();
		int num = reader.getInt();
		for (int i = 0; i < num; i++)
		{
			reader.recordBegin();
			PlayerData.OpenedPacketData.PacketUser user = new PlayerData.OpenedPacketData.PacketUser();
			user.userid = reader.getInt();
			user.username = reader.readString();
			user.gotmoney = reader.getInt();
			reader.recordEnd();
			packet.users.Add(user);
		}
		this.actionResult["packet"] = packet;
	}

	public override ActionResult GetResponseData()
	{
		// The packet grabbed (or already emptied) is the one UI_GetRedpacket shows.
		if (this.actionResult.Get<PlayerData.OpenedPacketData>("packet").logicId > 0)
		{
			PlayerData.Instance.currentOpenedPacket = this.actionResult.Get<PlayerData.OpenedPacketData>("packet");
		}
		return this.actionResult;
	}
}
