/// <summary>
/// Handler for message 2110: fills the practice mode actor and board lists, then builds a random
/// formation.
/// </summary>
public class Action2110 : GameAction
{
	private ActionResult actionResult;

	public Action2110()
		: base(2110)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
	}

	protected override void DecodePackage(NetReader reader)
	{
		// Both lists are cleared before decoding, so they hold only this reply's entries.
		PlayerData.Instance._boardListPriticeMode.Clear();
		PlayerData.Instance._actorListPriticeMode.Clear();
		this.actionResult = new ActionResult();
		int num = reader.getInt();
		ActionResult[] array = new ActionResult[num];
		int num2 = 0;
		int num3 = 0;
		// The first block holds actors, the second boards; each record is owner id then type id.
		for (int i = 0; i < num; i++)
		{
			ActionResult actionResult = new ActionResult();
			reader.recordBegin();
			num2 = reader.getInt();
			num3 = reader.getInt();
			reader.recordEnd();
			// Placeholder results stay empty; the data lives only in the player lists.
			array[i] = actionResult;
			PlayerData.Instance._actorListPriticeMode.Add(new pratice_animal_board_entity
			{
				belonedUserID = num2,
				typeID = num3
			});
		}
		this.actionResult["Children_1"] = array;
		num = reader.getInt();
		array = new ActionResult[num];
		for (int j = 0; j < num; j++)
		{
			ActionResult actionResult2 = new ActionResult();
			reader.recordBegin();
			num2 = reader.getInt();
			num3 = reader.getInt();
			reader.recordEnd();
			array[j] = actionResult2;
			PlayerData.Instance._boardListPriticeMode.Add(new pratice_animal_board_entity
			{
				belonedUserID = num2,
				typeID = num3
			});
		}
		this.actionResult["Children_2"] = array;
	}

	public override ActionResult GetResponseData()
	{
		// Runs after decoding, so the formation uses the lists just filled.
		Util.RandomPlayerFormationWithinPraticeMode();
		return this.actionResult;
	}
}
