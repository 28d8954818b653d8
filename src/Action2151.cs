/// <summary>
/// Sends nothing and reads can_refresh_counts and then luck_hero_index; GetResponseData stores them
/// as PlayerData.CanRefreshLuckChestCounts and LuckChestHeroIndex and returns the result without
/// raising any event.
/// </summary>
public class Action2151 : GameAction
{
	private ActionResult actionResult;

	public Action2151()
		: base(2151)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
	}

	protected override void DecodePackage(NetReader reader)
	{
		actionResult = new ActionResult();
		actionResult["can_refresh_counts"] = reader.getInt();
		actionResult["luck_hero_index"] = reader.getInt();
	}

	public override ActionResult GetResponseData()
	{
		PlayerData.Instance.CanRefreshLuckChestCounts = actionResult.Get<int>("can_refresh_counts");
		PlayerData.Instance.LuckChestHeroIndex = actionResult.Get<int>("luck_hero_index");
		return actionResult;
	}
}
