/// <summary>
/// Handler for message 2161: open an egg of the sprint event.
/// </summary>
public class Action2161 : GameAction
{
	private ActionResult actionResult;

	public Action2161()
		: base(2161)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		writer.writeInt32("index", actionParam.Get<int>("index"));
	}

	protected override void DecodePackage(NetReader reader)
	{
		this.actionResult = new ActionResult();
		this.actionResult["result"] = reader.getInt();
		this.actionResult["index"] = reader.getInt();
		this.actionResult["pool"] = reader.getInt();
		this.actionResult["sprint_money"] = reader.getInt();
		this.actionResult["open_count"] = reader.getInt();
		// An opened egg holds the award pool entry the server drew for it; the currency and the
		// count come back as the server keeps them.
		if (this.actionResult.Get<int>("result") > 0)
		{
			PlayerData.Instance.EventSpring_OpenDic[this.actionResult.Get<int>("index")] = this.actionResult.Get<int>("pool");
		}
		PlayerData.Instance.SprintMoney = this.actionResult.Get<int>("sprint_money");
		PlayerData.Instance.EventSprint_OpenCount = this.actionResult.Get<int>("open_count");
	}

	public override ActionResult GetResponseData()
	{
		SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_SpringEventDataChanged, null);
		return this.actionResult;
	}
}
