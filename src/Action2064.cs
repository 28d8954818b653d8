/// <summary>
/// Handler for message 2064: the first recharge award.
/// </summary>
public class Action2064 : GameAction
{
	private ActionResult actionResult;

	public Action2064()
		: base(2064)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		// is30 goes out as an int, taken from actionParam under the same key.
		writer.writeInt32("is30", actionParam.Get<int>("is30"));
	}

	protected override void DecodePackage(NetReader reader)
	{
		this.actionResult = new ActionResult();
		// The result int is the whole reply; the award itself is not applied in this class.
		this.actionResult["result"] = reader.getInt();
	}

	public override ActionResult GetResponseData()
	{
		return this.actionResult;
	}
}
