/// <summary>
/// Sends two spirit ids and a change_index as three integers in that order; the reply body is not
/// read, so GetResponseData returns the empty ActionResult that DecodePackage created.
/// </summary>
public class Action2125 : GameAction
{
	private ActionResult actionResult;

	public Action2125()
		: base(2125)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		writer.writeInt32("spirit_id_1", actionParam.Get<int>("spirit_id_1"));
		writer.writeInt32("spirit_id_2", actionParam.Get<int>("spirit_id_2"));
		writer.writeInt32("change_index", actionParam.Get<int>("change_index"));
	}

	protected override void DecodePackage(NetReader reader)
	{
		actionResult = new ActionResult();
	}

	public override ActionResult GetResponseData()
	{
		return actionResult;
	}
}
