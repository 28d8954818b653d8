/// <summary>
/// Handler for message 4000: the Google Play pay key.
/// </summary>
public class Action4000 : GameAction
{
	private ActionResult actionResult;

	public Action4000()
		: base(4000)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
	}

	protected override void DecodePackage(NetReader reader)
	{
		this.actionResult = new ActionResult();
		this.actionResult["pay_key"] = reader.readString();
	}

	public override ActionResult GetResponseData()
	{
		return this.actionResult;
	}
}
