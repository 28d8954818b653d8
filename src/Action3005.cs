/// <summary>
/// Handler for message 3005: the player level of a platform uid.
/// </summary>
public class Action3005 : GameAction
{
	private ActionResult actionResult;

	public Action3005()
		: base(3005)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		// The platform is sent as an int id and the uid as a string, with the id first.
		writer.writeInt32("platform_id", actionParam.Get<int>("platform_id"));
		writer.writeString("platform_uid", actionParam.Get<string>("platform_uid"));
	}

	protected override void DecodePackage(NetReader reader)
	{
		this.actionResult = new ActionResult();
		// The reply is one int, the level, with no separate status field.
		this.actionResult["level"] = reader.getInt();
	}

	public override ActionResult GetResponseData()
	{
		return this.actionResult;
	}
}
