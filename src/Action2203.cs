/// <summary>
/// Handler for message 2203: the language cache: the value stored under the key.
/// </summary>
public class Action2203 : GameAction
{
	private ActionResult actionResult;

	public Action2203()
		: base(2203)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		// Three fields go out in this order: the key string, the isCity int and the value string.
		writer.writeString("key", actionParam.Get<string>("key"));
		writer.writeInt32("isCity", actionParam.Get<int>("isCity"));
		writer.writeString("value", actionParam.Get<string>("value"));
	}

	protected override void DecodePackage(NetReader reader)
	{
		this.actionResult = new ActionResult();
		// The reply is two strings read in order, key then value, and it carries no status int.
		this.actionResult["key"] = reader.readString();
		this.actionResult["value"] = reader.readString();
	}

	public override ActionResult GetResponseData()
	{
		return this.actionResult;
	}
}
