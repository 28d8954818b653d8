/// <summary>
/// Handler for message 10013: third platform login or register: the account's user id; the game is entered next.
/// </summary>
public class Action10013 : GameAction
{
	/// <summary>
	/// Holds the decoded reply between DecodePackage and GetResponseData.
	/// </summary>
	private ActionResult actionResult;

	public Action10013()
		: base(10013)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		writer.writeString("platform_userid_str", actionParam.Get<string>("platform_userid_str"));
		writer.writeInt32("platform_id", actionParam.Get<int>("platform_id"));
		writer.writeString("name", actionParam.Get<string>("name"));
		writer.writeInt32("lan_type", actionParam.Get<int>("lan_type"));
		writer.writeInt32("block_id", actionParam.Get<int>("block_id"));
	}

	protected override void DecodePackage(NetReader reader)
	{
		this.actionResult = new ActionResult();
		this.actionResult["user_id"] = reader.getInt();
	}

	/// <summary>
	/// Unlike Action10001, the id is not written to PlayerPrefs. Only NetManager receives it.
	/// </summary>
	public override ActionResult GetResponseData()
	{
		int userID = this.actionResult.Get<int>("user_id");
		// A user id of zero or less skips both NetManager calls, so a failed platform login shows
		// only in the returned user_id.
		if (userID > 0)
		{
			// As in Action10001 and Action10012, the id is handed over first and entering the game
			// is requested after it.
			NetManager.Instance.ReceivePlayerID(userID);
			NetManager.Instance.RequestEnterGame();
		}
		return this.actionResult;
	}
}
