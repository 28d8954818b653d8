/// <summary>
/// Handler for message 2009: rename: the name the server stored.
/// </summary>
public class Action2009 : GameAction
{
	private ActionResult actionResult;

	public Action2009()
		: base(2009)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		writer.writeString("role_name", actionParam.Get<string>("role_name"));
	}

	protected override void DecodePackage(NetReader reader)
	{
		this.actionResult = new ActionResult();
		this.actionResult["result"] = reader.getInt();
		this.actionResult["role_name"] = reader.readString();
	}

	public override ActionResult GetResponseData()
	{
		// The local name changes only when result is positive. A failed rename keeps the old one.
		if (this.actionResult.Get<int>("result") > 0)
		{
			// The name the server returned is used, not the one that was sent, so any change the
			// server made to it shows locally.
			NetManager.Instance.ReceivePlayerName(this.actionResult.Get<string>("role_name"));
		}
		return this.actionResult;
	}
}
