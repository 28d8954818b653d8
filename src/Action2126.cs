/// <summary>
/// Sends one elf_selfincrease_id integer; the reply body is not read, and GetResponseData returns
/// the empty ActionResult created in DecodePackage.
/// </summary>
public class Action2126 : GameAction
{
	private ActionResult actionResult;

	public Action2126()
		: base(2126)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		writer.writeInt32("elf_selfincrease_id", actionParam.Get<int>("elf_selfincrease_id"));
	}

	protected override void DecodePackage(NetReader reader)
	{
		actionResult = new ActionResult();
	}

	public override ActionResult GetResponseData()
	{
		return actionResult;
	}
}
