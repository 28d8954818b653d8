/// <summary>
/// Handler for message 2051: a private talk: the copy to its recipient carries the sender's name, shown through NetManager.
/// </summary>
public class Action2051 : GameAction
{
	private ActionResult actionResult;

	public Action2051()
		: base(2051)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		writer.writeString("str_rolename", actionParam.Get<string>("str_rolename"));
		writer.writeString("str_msg", actionParam.Get<string>("str_msg"));
	}

	protected override void DecodePackage(NetReader reader)
	{
		this.actionResult = new ActionResult();
		this.actionResult["from_id"] = reader.getInt();
		this.actionResult["str_rolename"] = reader.readString();
		this.actionResult["str_msg"] = reader.readString();
	}

	public override ActionResult GetResponseData()
	{
		if (this.actionResult.Get<int>("from_id") != PlayerData.Instance.ID)
		{
			NetManager.Instance.ReceivePrivateTalk(this.actionResult.Get<string>("str_rolename"), this.actionResult.Get<string>("str_msg"));
		}
		return this.actionResult;
	}
}
