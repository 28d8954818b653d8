/// <summary>
/// Sends a mission id and reads an id back. GetResponseData passes that id to
/// MissionManager.UpdateOneMissionData with the fixed arguments 0, 99 and 0, then raises
/// EID_RefreshMissionUI.
/// </summary>
public class Action2086 : GameAction
{
	private ActionResult actionResult;

	public Action2086()
		: base(2086)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		writer.writeInt32("id", actionParam.Get<int>("id"));
	}

	protected override void DecodePackage(NetReader reader)
	{
		this.actionResult = new ActionResult();
		this.actionResult["id"] = reader.getInt();
	}

	public override ActionResult GetResponseData()
	{
		int num = this.actionResult.Get<int>("id");
		SystemBasis<MissionManager>.Instance.UpdateOneMissionData(num, 0, 99, 0);
		SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_RefreshMissionUI, null, false);
		return this.actionResult;
	}
}
