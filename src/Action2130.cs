/*
 * Decodes a reward reply made of three counted lists of id and count pairs, for animals, boards
 * and pieces, followed by a money total, and opens the UIID_ChestGet panel during decoding rather
 * than in GetResponseData. Each pair is kept twice: as a child ActionResult under Children_1,
 * Children_2 or Children_3, and in a dictionary keyed by id that feeds the panel. The request
 * sends no parameters, and is6Times is taken from NetManager.isSixTimeRecruit at decode time.
 */
using System.Collections.Generic;

public class Action2130 : GameAction
{
	private ActionResult actionResult;

	public Action2130()
		: base(2130)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
	}

	protected override void DecodePackage(NetReader reader)
	{
		actionResult = new ActionResult();
		Dictionary<int, int> animalCounts = new Dictionary<int, int>();
		Dictionary<int, int> boardCounts = new Dictionary<int, int>();
		Dictionary<int, int> pieceCounts = new Dictionary<int, int>();
		int money = 0;
		int count = reader.getInt();
		ActionResult[] children = new ActionResult[count];
		for (int i = 0; i < count; i++)
		{
			ActionResult animalResult = new ActionResult();
			reader.recordBegin();
			int animalTypeId = reader.getInt();
			int animalCount = reader.getInt();
			// Dictionary.Add throws ArgumentException if the same animal type id appears twice in
			// one reply, which stops the decode before the panel opens.
			animalCounts.Add(animalTypeId, animalCount);
			animalResult["animal_type_id"] = animalTypeId;
			animalResult["animal_count"] = animalCount;
			reader.recordEnd();
			children[i] = animalResult;
		}
		actionResult["Children_1"] = children;
		// The count variable is reused, so the three lists must arrive in this order, each
		// prefixed by its own count.
		count = reader.getInt();
		children = new ActionResult[count];
		for (int j = 0; j < count; j++)
		{
			ActionResult boardResult = new ActionResult();
			reader.recordBegin();
			int boardTypeId = reader.getInt();
			int boardCount = reader.getInt();
			boardCounts.Add(boardTypeId, boardCount);
			boardResult["board_type_id"] = boardTypeId;
			boardResult["board_count"] = boardCount;
			reader.recordEnd();
			children[j] = boardResult;
		}
		actionResult["Children_2"] = children;
		count = reader.getInt();
		children = new ActionResult[count];
		for (int k = 0; k < count; k++)
		{
			ActionResult pieceResult = new ActionResult();
			reader.recordBegin();
			int pieceId = reader.getInt();
			int pieceCount = reader.getInt();
			pieceCounts.Add(pieceId, pieceCount);
			pieceResult["id"] = pieceId;
			pieceResult["count"] = pieceCount;
			reader.recordEnd();
			children[k] = pieceResult;
		}
		actionResult["Children_3"] = children;
		money = reader.getInt();
		actionResult["money"] = money;
		SystemBasis<UIFactory>.Instance.PushGamePanel(EUIResID.UIID_ChestGet, new OpenUIChestGetParam
		{
			animalDic = animalCounts,
			boardDic = boardCounts,
			animalPeiceDic = pieceCounts,
			money = money,
			is6Times = NetManager.isSixTimeRecruit
		});
	}

	public override ActionResult GetResponseData()
	{
		return actionResult;
	}
}
