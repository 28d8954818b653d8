using System.Collections.Generic;

/// <summary>
/// Decodes the chest reward lists and the money, then opens the chest-get panel.
/// </summary>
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

	/// <summary>
	/// The three lists are read in a fixed order: animals, boards, then pieces, each as a count
	/// followed by id and count pairs.
	/// </summary>
	protected override void DecodePackage(NetReader reader)
	{
		actionResult = new ActionResult();
		Dictionary<int, int> dictionary = new Dictionary<int, int>();
		Dictionary<int, int> dictionary2 = new Dictionary<int, int>();
		Dictionary<int, int> dictionary3 = new Dictionary<int, int>();
		int result = 0;
		int num = reader.getInt();
		ActionResult[] array = new ActionResult[num];
		for (int i = 0; i < num; i++)
		{
			ActionResult actionResult1 = new ActionResult();
			reader.recordBegin();
			int num2 = reader.getInt();
			int num3 = reader.getInt();
			// Dictionary.Add throws on a repeated id, so each list must hold unique ids.
			dictionary.Add(num2, num3);
			actionResult1["animal_type_id"] = num2;
			actionResult1["animal_count"] = num3;
			reader.recordEnd();
			array[i] = actionResult1;
		}
		actionResult["Children_1"] = array;
		num = reader.getInt();
		array = new ActionResult[num];
		for (int j = 0; j < num; j++)
		{
			ActionResult actionResult2 = new ActionResult();
			reader.recordBegin();
			int num4 = reader.getInt();
			int num5 = reader.getInt();
			dictionary2.Add(num4, num5);
			actionResult2["board_type_id"] = num4;
			actionResult2["board_count"] = num5;
			reader.recordEnd();
			array[j] = actionResult2;
		}
		actionResult["Children_2"] = array;
		num = reader.getInt();
		array = new ActionResult[num];
		for (int k = 0; k < num; k++)
		{
			ActionResult actionResult3 = new ActionResult();
			reader.recordBegin();
			int num6 = reader.getInt();
			int num7 = reader.getInt();
			dictionary3.Add(num6, num7);
			actionResult3["id"] = num6;
			actionResult3["count"] = num7;
			reader.recordEnd();
			array[k] = actionResult3;
		}
		actionResult["Children_3"] = array;
		// Money follows the third list; reading it earlier would misalign the stream.
		result = reader.getInt();
		actionResult["money"] = result;
		// The panel opens during decoding, before GetResponseData runs.
		SystemBasis<UIFactory>.Instance.PushGamePanel(EUIResID.UIID_ChestGet, new OpenUIChestGetParam
		{
			animalDic = dictionary,
			boardDic = dictionary2,
			animalPeiceDic = dictionary3,
			money = result,
			is6Times = NetManager.isSixTimeRecruit
		});
	}

	public override ActionResult GetResponseData()
	{
		return actionResult;
	}
}
