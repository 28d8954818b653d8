/// <summary>
/// Handler for message 2048: combine pieces.
/// </summary>
public class Action2048 : GameAction
{
	private ActionResult actionResult;
	/// <summary>
	/// SendParameter stores the item id here so that GetResponseData, which runs after the reply
	/// and only sees the result, knows which item was combined.
	/// </summary>
	private int itemId;

	public Action2048()
		: base(2048)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		this.itemId = actionParam.Get<int>("item_id");
		writer.writeInt32("item_id", this.itemId);
		writer.writeInt32("item_type", actionParam.Get<int>("item_type"));
	}

	protected override void DecodePackage(NetReader reader)
	{
		this.actionResult = new ActionResult();
		this.actionResult["result"] = reader.getInt();
	}

	public override ActionResult GetResponseData()
	{
		// A combine done: the animal joins the player's collection, and the formation editor redraws.
		if (this.actionResult.Get<int>("result") > 0)
		{
			NewActorTypeData type;
			// If the type has no entry in the dictionary, one is created first, so the new actor
			// always has a bucket to go into.
			if (!PlayerData.Instance._newActorDic.TryGetValue(this.itemId, out type))
			{
				type = new NewActorTypeData { typeID = this.itemId };
				PlayerData.Instance._newActorDic[this.itemId] = type;
			}
			// The key uses the bucket's actor count before the add; for example, item 501 with 2
			// actors gives combined-501-2. If an entry with that key already exists, the indexer
			// replaces it.
			string key = "combined-" + this.itemId + "-" + type.actorDic.Count;
			type.actorDic[key] = new NewActorData { KeyID = key, TypeID = this.itemId, Level = 1 };
			SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_PieceCombineSucceed, null, false);
		}
		return this.actionResult;
	}
}
