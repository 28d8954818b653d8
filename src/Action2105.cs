/*
 * Sends an add count and reads back a count and a last time. GetResponseData copies them to
 * PlayerData.TodayOtherModeBattleCounts and LastOthermodeAddTime.
 */
using CodeStage.AntiCheat.ObscuredTypes;

public class Action2105 : GameAction
{
	private ActionResult actionResult;

	public Action2105()
		: base(2105)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		writer.writeInt32("add_count", actionParam.Get<int>("add_count"));
	}

	protected override void DecodePackage(NetReader reader)
	{
		this.actionResult = new ActionResult();
		this.actionResult["counts"] = reader.getInt();
		// Read as a 64-bit long after the 32-bit count; the order must match the packet.
		this.actionResult["last_time"] = reader.getLong();
	}

	public override ActionResult GetResponseData()
	{
		PlayerData.Instance.TodayOtherModeBattleCounts = this.actionResult.Get<int>("counts");
		PlayerData.Instance.LastOthermodeAddTime = this.actionResult.Get<long>("last_time");
		return this.actionResult;
	}
}
