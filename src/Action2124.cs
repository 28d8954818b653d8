/// <summary>
/// Sends a main elf selfincrease id and a use_spirit_str string, then decodes a single integer kept
/// as is_success, which is returned unchanged with no event or UI side effect.
/// </summary>
public class Action2124 : GameAction
{
	private ActionResult actionResult;

	public Action2124()
		: base(2124)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		writer.writeInt32("main_elf_selfincrease_id", actionParam.Get<int>("main_elf_selfincrease_id"));
		writer.writeString("use_spirit_str", actionParam.Get<string>("use_spirit_str"), true);
	}

	protected override void DecodePackage(NetReader reader)
	{
		actionResult = new ActionResult();
		actionResult["is_success"] = reader.getInt();
	}

	public override ActionResult GetResponseData()
	{
		return actionResult;
	}
}
