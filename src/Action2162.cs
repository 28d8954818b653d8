/// <summary>
/// Handler for message 2162: the sprint event's open-count award.
/// </summary>
public class Action2162 : GameAction
{
	private ActionResult actionResult;

	public Action2162()
		: base(2162)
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
		// A positive result adds the index, and the Contains check keeps it from being listed
		// twice. If index 3 arrives again, the list stays as it was.
		if (this.actionResult.Get<int>("result") > 0 && !PlayerData.Instance.EventSpring_AwardList.Contains(this.actionResult.Get<int>("index")))
		{
			PlayerData.Instance.EventSpring_AwardList.Add(this.actionResult.Get<int>("index"));
		}
	}

	public override ActionResult GetResponseData()
	{
		// Listeners of the sprint event's data change are told after decoding has updated the
		// list.
		SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_SpringEventDataChanged, null);
		return this.actionResult;
	}
}
