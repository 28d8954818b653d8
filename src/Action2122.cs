/// <summary>
/// Sends a typeID and reads one integer from the reply as spirit_selfincrease_id; GetResponseData
/// opens the UIID_ElfGet panel with that value as selfincreaseID and then returns the decoded
/// result.
/// </summary>
public class Action2122 : GameAction
{
	private ActionResult actionResult;

	public Action2122()
		: base(2122)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		writer.writeInt32("typeID", actionParam.Get<int>("typeID"));
	}

	protected override void DecodePackage(NetReader reader)
	{
		actionResult = new ActionResult();
		actionResult["spirit_selfincrease_id"] = reader.getInt();
	}

	public override ActionResult GetResponseData()
	{
		int nID = actionResult.Get<int>("spirit_selfincrease_id");
		SystemBasis<UIFactory>.Instance.PushGamePanel(EUIResID.UIID_ElfGet, new OpenElfGetPanelParamter
		{
			selfincreaseID = nID
		});
		return actionResult;
	}
}
