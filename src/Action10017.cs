/// <summary>
/// Handler for message 10017: rentabex login check: result 100 when the token is accepted.
/// </summary>
public class Action10017 : GameAction
{
	private ActionResult actionResult;

	public Action10017()
		: base(10017)
	{
	}

	/// <summary>
	/// All five fields go out as strings, including the game, channel, client and user ids, so the
	/// caller must supply them as strings.
	/// </summary>
	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		writer.writeString("gameID", actionParam.Get<string>("gameID"));
		writer.writeString("channelID", actionParam.Get<string>("channelID"));
		writer.writeString("clientID", actionParam.Get<string>("clientID"));
		writer.writeString("userID", actionParam.Get<string>("userID"));
		writer.writeString("tokenData", actionParam.Get<string>("tokenData"));
	}

	protected override void DecodePackage(NetReader reader)
	{
		this.actionResult = new ActionResult();
		this.actionResult["result"] = reader.getInt();
	}

	/// <summary>
	/// The result is not checked here. Comparing it with 100 is left to whoever reads the returned
	/// ActionResult.
	/// </summary>
	public override ActionResult GetResponseData()
	{
		return this.actionResult;
	}
}
