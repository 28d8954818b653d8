/// <summary>
/// Handler for message 2070: the animals used.
/// </summary>
public class Action2070 : GameAction
{
	private ActionResult actionResult;

	public Action2070()
		: base(2070)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		// The animals go out as one string, useAnimalStr, which the caller builds.
		writer.writeString("useAnimalStr", actionParam.Get<string>("useAnimalStr"));
	}

	protected override void DecodePackage(NetReader reader)
	{
		this.actionResult = new ActionResult();
		// One int, result, makes up the whole reply, and it is returned unchanged.
		this.actionResult["result"] = reader.getInt();
	}

	public override ActionResult GetResponseData()
	{
		return this.actionResult;
	}
}
