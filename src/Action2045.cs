/// <summary>
/// Handler for message 2045: add exp: the new total.
/// </summary>
public class Action2045 : GameAction
{
	private ActionResult actionResult;

	public Action2045()
		: base(2045)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		writer.writeInt32("add_exp", actionParam.Get<int>("add_exp"));
	}

	protected override void DecodePackage(NetReader reader)
	{
		this.actionResult = new ActionResult();
		// The int read is the player's exp total, not the amount added, so it is stored under exp
		// rather than result.
		this.actionResult["exp"] = reader.getInt();
	}

	public override ActionResult GetResponseData()
	{
		// NetManager receives the total on every call to GetResponseData, before the result is
		// returned.
		NetManager.Instance.ReceivePlayerExp(this.actionResult.Get<int>("exp"));
		return this.actionResult;
	}
}
