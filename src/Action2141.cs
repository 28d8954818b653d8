/// <summary>
/// Sends a key id, an actor flag, a type id and a cost type, in that order; the reply body is not
/// read, and the empty result is returned with no side effects.
/// </summary>
public class Action2141 : GameAction
{
	private ActionResult actionResult;

	public Action2141()
		: base(2141)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		writer.writeString("key_id", actionParam.Get<string>("key_id"), true);
		writer.writeInt32("is_actor", actionParam.Get<int>("is_actor"));
		writer.writeInt32("type_id", actionParam.Get<int>("type_id"));
		writer.writeInt32("cost_type", actionParam.Get<int>("cost_type"));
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
