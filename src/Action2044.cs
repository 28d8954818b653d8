/// <summary>
/// Handler for message 2044: same wifi check against the enemy.
/// </summary>
public class Action2044 : GameAction
{
	private ActionResult actionResult;

	public Action2044()
		: base(2044)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		// The key read from the parameters and sent is "battleKey", so callers must fill that name
		// rather than "battle_key".
		writer.writeString("battleKey", actionParam.Get<string>("battleKey"));
	}

	protected override void DecodePackage(NetReader reader)
	{
		this.actionResult = new ActionResult();
		this.actionResult["is_same_wifi"] = reader.getInt();
	}

	/// <summary>
	/// Nothing happens here beyond the return, so the flag is read from the returned result.
	/// </summary>
	public override ActionResult GetResponseData()
	{
		return this.actionResult;
	}
}
