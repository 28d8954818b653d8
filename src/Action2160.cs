/// <summary>
/// Handler for message 2160: the silver award and the mission shop.
/// </summary>
public class Action2160 : GameAction
{
	private ActionResult actionResult;

	public Action2160()
		: base(2160)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		writer.writeInt32("type", actionParam.Get<int>("type"));
		writer.writeInt32("index", actionParam.Get<int>("index"));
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
