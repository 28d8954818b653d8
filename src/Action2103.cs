/// <summary>
/// Handler for message 2103: change the language.
/// </summary>
public class Action2103 : GameAction
{
	private ActionResult actionResult;

	public Action2103()
		: base(2103)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		// lanType is sent as the single int field.
		writer.writeInt32("lanType", actionParam.Get<int>("lanType"));
	}

	protected override void DecodePackage(NetReader reader)
	{
		this.actionResult = new ActionResult();
		// The reply is one int under result; no language setting is applied in this class.
		this.actionResult["result"] = reader.getInt();
	}

	public override ActionResult GetResponseData()
	{
		return this.actionResult;
	}
}
