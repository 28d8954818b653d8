/// <summary>
/// Sends counts and type and expects no payload; DecodePackage only creates an empty result, which
/// GetResponseData returns unchanged.
/// </summary>
public class Action2089 : GameAction
{
	private ActionResult actionResult;

	public Action2089()
		: base(2089)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		writer.writeInt32("counts", actionParam.Get<int>("counts"));
		writer.writeInt32("type", actionParam.Get<int>("type"));
	}

	protected override void DecodePackage(NetReader reader)
	{
		this.actionResult = new ActionResult();
	}

	public override ActionResult GetResponseData()
	{
		return this.actionResult;
	}
}
