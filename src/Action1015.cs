/// <summary>
/// Handler for message 1015: the battle's end.
/// </summary>
public class Action1015 : GameAction
{
	private ActionResult actionResult;

	public Action1015()
		: base(1015)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		writer.writeString("battle_key", actionParam.Get<string>("battle_key"));
		// decrease_score goes out as an int alongside the battle key.
		writer.writeInt32("decrease_score", actionParam.Get<int>("decrease_score"));
	}

	protected override void DecodePackage(NetReader reader)
	{
		this.actionResult = new ActionResult();
		this.actionResult["result"] = reader.getInt();
	}

	/// <summary>
	/// The result code is returned as is, and no local state changes here.
	/// </summary>
	public override ActionResult GetResponseData()
	{
		return this.actionResult;
	}
}
