/// <summary>
/// Handler for message 2058: add popularity: the new total.
/// </summary>
public class Action2058 : GameAction
{
	private ActionResult actionResult;

	public Action2058()
		: base(2058)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		// Sends the amount to add; the reply carries back the resulting total instead.
		writer.writeInt32("add_popularity", actionParam.Get<int>("add_popularity"));
	}

	protected override void DecodePackage(NetReader reader)
	{
		this.actionResult = new ActionResult();
		// Stored under popularity rather than result, because the int read is the total after the
		// add.
		this.actionResult["popularity"] = reader.getInt();
	}

	public override ActionResult GetResponseData()
	{
		return this.actionResult;
	}
}
