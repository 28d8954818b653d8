/// <summary>
/// Fetches the player's win and lose counts with no request parameters and hands each decoded value
/// to NetManager: wins through RecieveWinTimes and losses through RecieveLoseTime.
/// </summary>
public class Action2032 : GameAction {
	private ActionResult actionResult;

	public Action2032():base((int)(ActionID.Action2032)){
	}
	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
	}
	protected override void DecodePackage(NetReader reader)
	{
		actionResult = new ActionResult();
        actionResult["win_time"] = reader.getInt();
        actionResult["lose_time"] = reader.getInt();
	}
	public override ActionResult GetResponseData()
	{
		NetManager.Instance.RecieveWinTimes (actionResult.Get<int> ("win_time"));
        NetManager.Instance.RecieveLoseTime(actionResult.Get<int>("lose_time"));

        return actionResult;
	}
}
