/// <summary>
/// Handler for message 2071: the invite reward.
/// </summary>
public class Action2071 : GameAction
{
	private ActionResult actionResult;

	public Action2071()
		: base(2071)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		// reward_idx is the only request field, sent as an int from actionParam.
		writer.writeInt32("reward_idx", actionParam.Get<int>("reward_idx"));
	}

	protected override void DecodePackage(NetReader reader)
	{
		this.actionResult = new ActionResult();
		// The reply is a single int under result; the reward is not applied in this class.
		this.actionResult["result"] = reader.getInt();
	}

	public override ActionResult GetResponseData()
	{
		return this.actionResult;
	}
}
