/// <summary>
/// Handler for message 2043: achievement progress (also pushed at login): the result, then each achievement's progress
/// and whether its reward was taken, handed to AchievementManager.
/// </summary>
public class Action2043 : GameAction
{
	private ActionResult actionResult;

	public Action2043()
		: base(2043)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		writer.writeString("idStr", actionParam.Get<string>("idStr"));
		writer.writeString("countStr", actionParam.Get<string>("countStr"));
	}

	protected override void DecodePackage(NetReader reader)
	{
		this.actionResult = new ActionResult();
		this.actionResult["result"] = reader.getInt();
		int num = reader.getInt();
		for (int i = 0; i < num; i++)
		{
			reader.recordBegin();
			int id = reader.getInt();
			int count = reader.getInt();
			int isReward = reader.getInt();
			reader.recordEnd();
			if (TableAchievement.Instance.GetData(id) != null)
			{
				SystemBasis<AchievementManager>.Instance.UpdateAchievement(id, count, isReward);
			}
		}
	}

	public override ActionResult GetResponseData()
	{
		return this.actionResult;
	}
}
