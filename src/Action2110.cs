/// <summary>
/// Rebuilds PlayerData's practice-mode actor and board lists while decoding. Each list comes from
/// its own counted block of owner-id and type-id pairs: the first block fills the actor list and
/// the second fills the board list. GetResponseData then calls
/// Util.RandomPlayerFormationWithinPraticeMode once both lists are filled.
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
		// Clearing first means each response replaces both lists instead of adding to them.
		PlayerData.Instance._boardListPriticeMode.Clear();
		PlayerData.Instance._actorListPriticeMode.Clear();
		this.actionResult = new ActionResult();
		int count = reader.getInt();
		ActionResult[] children = new ActionResult[count];
		int ownerId = 0;
		int typeId = 0;
		for (int i = 0; i < count; i++)
		{
			ActionResult actorResult = new ActionResult();
			reader.recordBegin();
			ownerId = reader.getInt();
			typeId = reader.getInt();
			reader.recordEnd();
			children[i] = actorResult;
			PlayerData.Instance._actorListPriticeMode.Add(new pratice_animal_board_entity
			{
				belonedUserID = ownerId,
				typeID = typeId
			});
		}
		this.actionResult["Children_1"] = children;
		// The second count follows right after the first block's records, so the first loop must
		// read every record for this value to line up.
		count = reader.getInt();
		children = new ActionResult[count];
		for (int j = 0; j < count; j++)
		{
			ActionResult boardResult = new ActionResult();
			reader.recordBegin();
			ownerId = reader.getInt();
			typeId = reader.getInt();
			reader.recordEnd();
			children[j] = boardResult;
			PlayerData.Instance._boardListPriticeMode.Add(new pratice_animal_board_entity
			{
				belonedUserID = ownerId,
				typeID = typeId
			});
		}
		this.actionResult["Children_2"] = children;
	}

	public override ActionResult GetResponseData()
	{
		Util.RandomPlayerFormationWithinPraticeMode();
		return this.actionResult;
	}
}
