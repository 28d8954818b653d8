/// <summary>
/// Sends nothing and reads one comma-separated string of long values; GetResponseData replaces
/// PlayerData.watchVideoTimeDateList with the parsed values, keeping their order.
/// </summary>
public class Action2153 : GameAction
{
	private ActionResult actionResult;

	public Action2153()
		: base(2153)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
	}

	protected override void DecodePackage(NetReader reader)
	{
		actionResult = new ActionResult();
		actionResult["watch_videoTimeDateListStr"] = reader.readString();
	}

	public override ActionResult GetResponseData()
	{
		// Empty items are dropped, so an empty string yields an empty list.
		string[] array = actionResult.Get<string>("watch_videoTimeDateListStr").Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);
		PlayerData.Instance.watchVideoTimeDateList.Clear();
		for (int i = 0; i < array.Length; i++)
		{
			// long.Parse throws on any item that is not a valid integer, and by then the list has
			// already been cleared.
			PlayerData.Instance.watchVideoTimeDateList.Add(long.Parse(array[i]));
		}
		return actionResult;
	}
}
