/// <summary>
/// Handler for message 10016: update the client's info.
/// </summary>
public class Action10016 : GameAction
{
	private ActionResult actionResult;

	public Action10016()
		: base(10016)
	{
	}

	/// <summary>
	/// All five values are written as strings, versionCode included, so the caller must put a
	/// string under each key of the ActionParam.
	/// </summary>
	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		writer.writeString("packageName", actionParam.Get<string>("packageName"));
		writer.writeString("versionCode", actionParam.Get<string>("versionCode"));
		writer.writeString("channelName", actionParam.Get<string>("channelName"));
		writer.writeString("channelNameStr", actionParam.Get<string>("channelNameStr"));
		writer.writeString("systemType", actionParam.Get<string>("systemType"));
	}

	protected override void DecodePackage(NetReader reader)
	{
		this.actionResult = new ActionResult();
		this.actionResult["result"] = reader.getInt();
	}

	/// <summary>
	/// The result code is passed through with no side effect. Any reaction to it belongs to the
	/// caller.
	/// </summary>
	public override ActionResult GetResponseData()
	{
		return this.actionResult;
	}
}
