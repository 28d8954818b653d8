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
	}

	public override ActionResult GetResponseData()
	{
		return this.actionResult;
	}
}
