/// <summary>
/// Handler for message 2059: a CD key.
/// </summary>
public class Action2059 : GameAction
{
	private ActionResult actionResult;

	public Action2059()
		: base(2059)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		writer.writeString("key", actionParam.Get<string>("key"));
	}

	protected override void DecodePackage(NetReader reader)
	{
		this.actionResult = new ActionResult();
		this.actionResult["result"] = reader.getInt();
		this.actionResult["add"] = reader.getInt();
		this.actionResult["sprint_money"] = reader.getInt();
		this.actionResult["double_bonus_end"] = reader.getLong();
	}

	/// <summary>
	/// A good code shows the spring coins it gave in the reward panel (whose OK button lets the
	/// spring event open its buff screen); a bad or used one shows why.
	/// </summary>
	public override ActionResult GetResponseData()
	{
		int result = this.actionResult.Get<int>("result");
		if (result > 0)
		{
			PlayerData.Instance.SprintMoney = this.actionResult.Get<int>("sprint_money");
			// The double bonus the key started ends when the server keeps it (in ticks), as the buff screen counts down.
			PlayerData.Instance.DoubleBonusEndTime = new System.DateTime(this.actionResult.Get<long>("double_bonus_end"));
			SystemBasis<UIFactory>.Instance.RewardPanel.SetActive(true);
			SystemBasis<UIFactory>.Instance.RewardPanel.GetComponent<UI_Get>().ShowReward(SPRING_COIN_ITEM, this.actionResult.Get<int>("add"));
		}
		else
		{
			FloatWord.text = Util.GetLanguageStr(result < 0 ? 440705 : 440704);
		}
		return this.actionResult;
	}

	public const int SPRING_COIN_ITEM = 80001;
}
