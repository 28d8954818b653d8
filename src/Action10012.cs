/// <summary>
/// Handler for message 10012: account login: Login_Result is positive with the user id when the passport and password match, 0 otherwise;
/// on success the game is entered next.
/// </summary>
public class Action10012 : GameAction
{
	private ActionResult actionResult;

	public Action10012()
		: base(10012)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		writer.writeString("passport_id", actionParam.Get<string>("passport_id"));
		writer.writeString("password", actionParam.Get<string>("password"));
		writer.writeInt32("block_id", actionParam.Get<int>("block_id"));
		writer.writeInt32("lan_type", actionParam.Get<int>("lan_type"));
	}

	protected override void DecodePackage(NetReader reader)
	{
		this.actionResult = new ActionResult();
		this.actionResult["Login_Result"] = reader.getInt();
		this.actionResult["user_id"] = reader.getInt();
	}

	public override ActionResult GetResponseData()
	{
		if (this.actionResult.Get<int>("Login_Result") > 0)
		{
			NetManager.Instance.ReceivePlayerID(this.actionResult.Get<int>("user_id"));
			NetManager.Instance.RequestEnterGame();
		}
		return this.actionResult;
	}
}
