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
		this.actionResult["sprint_money"] = reader.getInt();
		this.actionResult["sprint_count"] = reader.getInt();
		this.actionResult["sprint_open"] = reader.readString();
		this.actionResult["sprint_award"] = reader.readString();
		this.actionResult["abtest"] = reader.readString();
		this.actionResult["newbee"] = reader.readString();
		this.actionResult["units"] = reader.readString();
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
		// The account's collection: the animals and boards granted ("animal_ID=N;board_ID=N"), before the formations that may
		// hold some of them (an account logged in before leaves none of its own).
		PlayerData.Instance._newActorDic.Clear();
		PlayerData.Instance._newBoardDic.Clear();
		foreach (string unit in this.actionResult.Get<string>("units").Split(new char[] { ';' }, System.StringSplitOptions.RemoveEmptyEntries))
		{
			string[] f = unit.Split('_', '=');
			PlayerData.Instance.AddGrantedUnits(f[0] == "animal", int.Parse(f[1]), int.Parse(f[2]));
		}
		NetManager.Instance.ReceiveRoleFormation(this.actionResult.Get<string>("formation_str1"), this.actionResult.Get<string>("formation_str2"),
			this.actionResult.Get<string>("formation_str3"), this.actionResult.Get<int>("formation_id"));
		// The spring event as the server keeps it: coins, eggs opened ("egg:pool,..."), the open count, chests claimed.
		PlayerData.Instance.SprintMoney = this.actionResult.Get<int>("sprint_money");
		PlayerData.Instance.EventSprint_OpenCount = this.actionResult.Get<int>("sprint_count");
		PlayerData.Instance.EventSpring_OpenDic.Clear();
		foreach (string egg in this.actionResult.Get<string>("sprint_open").Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries))
		{
			PlayerData.Instance.EventSpring_OpenDic[int.Parse(egg.Split(':')[0])] = int.Parse(egg.Split(':')[1]);
		}
		PlayerData.Instance.EventSpring_AwardList.Clear();
		foreach (string chest in this.actionResult.Get<string>("sprint_award").Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries))
		{
			PlayerData.Instance.EventSpring_AwardList.Add(int.Parse(chest));
		}
		// The account's A/B test groups ("test=group;..."), as GameDefines.ABTestDic keys them (ABTestStrings).
		foreach (string test in this.actionResult.Get<string>("abtest").Split(new char[] { ';' }, System.StringSplitOptions.RemoveEmptyEntries))
		{
			GameDefines.ABTestDic[test.Split('=')[0]] = test.Split('=')[1];
		}
		// The tutorial's finished steps, as 2094 brings them, so a finished guide stays finished after a restart.
		foreach (string step in this.actionResult.Get<string>("newbee").Split(new char[] { ';' }, System.StringSplitOptions.RemoveEmptyEntries))
		{
			PlayerData.Instance.SetNewbeeFinish(int.Parse(step));
		}
		return this.actionResult;
	}
}
