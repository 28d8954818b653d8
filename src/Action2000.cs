/// <summary>
/// Handler for message 2000: a GM command: the server's answer is shown as a floating word.
/// </summary>
public class Action2000 : GameAction
{
	private ActionResult actionResult;

	public Action2000()
		: base(2000)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		writer.writeString("str_gm_command", actionParam.Get<string>("str_gm_command"));
	}

	protected override void DecodePackage(NetReader reader)
	{
		this.actionResult = new ActionResult();
		this.actionResult["result"] = reader.readString();
	}

	public override ActionResult GetResponseData()
	{
		if (this.actionResult.Get<string>("result") != string.Empty)
		{
			FloatWord.text = this.actionResult.Get<string>("result");
		}
		return this.actionResult;
	}
}
