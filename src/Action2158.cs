/// <summary>
/// Sends nothing and reads a times integer; GetResponseData stores it as PlayerData.BuyBellaTimes,
/// then pops the UIID_BellaUnlock panel and returns the result.
/// </summary>
public class Action2158 : GameAction
{
	private ActionResult actionResult;

	public Action2158()
		: base(2158)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
	}

	protected override void DecodePackage(NetReader reader)
	{
		actionResult = new ActionResult();
		actionResult["times"] = reader.getInt();
	}

	public override ActionResult GetResponseData()
	{
		PlayerData.Instance.BuyBellaTimes = actionResult.Get<int>("times");
		SystemBasis<UIFactory>.Instance.PopGamePanel(EUIResID.UIID_BellaUnlock);
		return actionResult;
	}
}
