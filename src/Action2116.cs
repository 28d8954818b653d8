/// <summary>
/// Sends is_allowed and a type and reads back an is_ban integer; GetResponseData returns it
/// unchanged and updates no shared state.
/// </summary>
public class Action2116 : GameAction
{
	private ActionResult actionResult;

	public Action2116()
		: base(2116)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		writer.writeInt32("is_allowed", actionParam.Get<int>("is_allowed"));
		writer.writeInt32("type", actionParam.Get<int>("type"));
	}

	protected override void DecodePackage(NetReader reader)
	{
		this.actionResult = new ActionResult();
		this.actionResult["is_ban"] = reader.getInt();
	}

	public override ActionResult GetResponseData()
	{
		return this.actionResult;
	}
}
