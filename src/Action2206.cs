/// <summary>
/// Handler for message 2206: change the chat channel.
/// </summary>
public class Action2206 : GameAction
{
	private ActionResult actionResult;

	public Action2206()
		: base(2206)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		// The section, channel and request type are written as three ints in that order, all from
		// the caller's parameters.
		writer.writeInt32("change_to_section", actionParam.Get<int>("change_to_section"));
		writer.writeInt32("change_to_channel", actionParam.Get<int>("change_to_channel"));
		writer.writeInt32("request_type", actionParam.Get<int>("request_type"));
	}

	protected override void DecodePackage(NetReader reader)
	{
		this.actionResult = new ActionResult();
		this.actionResult["result"] = reader.getInt();
		// After the status come a section and a channel, read in that order into keys of their
		// own.
		this.actionResult["change_to_section"] = reader.getInt();
		this.actionResult["change_to_channel"] = reader.getInt();
	}

	public override ActionResult GetResponseData()
	{
		return this.actionResult;
	}
}
