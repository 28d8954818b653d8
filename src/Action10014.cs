/// <summary>
/// Handler for message 10014: enter the game: the player's stored state, handed to NetManager; the server then pushes 10002.
/// </summary>
public class Action10014 : GameAction
{
	private ActionResult actionResult;

	public Action10014()
		: base(10014)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
	}

	protected override void DecodePackage(NetReader reader)
	{
		this.actionResult = new ActionResult();
		this.actionResult["user_id"] = reader.getInt();
		this.actionResult["name"] = reader.readString();
		this.actionResult["icon"] = reader.readString();
		this.actionResult["money"] = reader.getInt();
		this.actionResult["diamond"] = reader.getInt();
		this.actionResult["exp"] = reader.getInt();
		this.actionResult["score"] = reader.getInt();
		this.actionResult["province"] = reader.readString();
		this.actionResult["win_times"] = reader.getInt();
		this.actionResult["lose_times"] = reader.getInt();
		this.actionResult["formation_str1"] = reader.readString();
		this.actionResult["formation_str2"] = reader.readString();
		this.actionResult["formation_str3"] = reader.readString();
		this.actionResult["formation_id"] = reader.getInt();
	}

	public override ActionResult GetResponseData()
	{
		NetManager.Instance.ReceivePlayerID(this.actionResult.Get<int>("user_id"));
		NetManager.Instance.ReceivePlayerName(this.actionResult.Get<string>("name"));
		NetManager.Instance.ReceivePlayerIcon(this.actionResult.Get<string>("icon"));
		NetManager.Instance.ReceivePlayerMoney(this.actionResult.Get<int>("money"));
		NetManager.Instance.ReceivePlayerDiamond(this.actionResult.Get<int>("diamond"));
		NetManager.Instance.ReceivePlayerExp(this.actionResult.Get<int>("exp"));
		NetManager.Instance.ReceivePlayerScore(this.actionResult.Get<int>("score"));
		NetManager.Instance.RecievePlayerProvince(this.actionResult.Get<string>("province"));
		NetManager.Instance.RecieveWinTimes(this.actionResult.Get<int>("win_times"));
		NetManager.Instance.RecieveLoseTime(this.actionResult.Get<int>("lose_times"));
		NetManager.Instance.ReceiveRoleFormation(this.actionResult.Get<string>("formation_str1"), this.actionResult.Get<string>("formation_str2"),
			this.actionResult.Get<string>("formation_str3"), this.actionResult.Get<int>("formation_id"));
		return this.actionResult;
	}
}
