/// <summary>
/// Submits a sign-in of the given signinType. The reply's isSuccess and first7daySigninNumber are
/// stored in the result but not applied here; GetResponseData only raises EID_RefreshEvent.
/// </summary>
public class Action2022 : GameAction {
	private ActionResult actionResult;

	public Action2022():base((int)(ActionID.Action2022)){
	}
	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		writer.writeInt32("signinType", actionParam.Get<int>("signinType"));

	}
	protected override void DecodePackage(NetReader reader)
	{
        actionResult = new ActionResult();

		actionResult["isSuccess"] = reader.getInt();
        actionResult["first7daySigninNumber"] = reader.getInt();
	}
	public override ActionResult GetResponseData()
	{
        SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_RefreshEvent, null);


        return actionResult; 
	}
}
