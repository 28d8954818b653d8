/// <summary>
/// Handler for message 2048: combine pieces.
/// </summary>
public class Action2048 : GameAction
{
	private ActionResult actionResult;

	public Action2048()
		: base(2048)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		writer.writeInt32("item_id", actionParam.Get<int>("item_id"));
		writer.writeInt32("item_type", actionParam.Get<int>("item_type"));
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
