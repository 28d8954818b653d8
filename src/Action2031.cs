/// <summary>
/// Handles an item granted by the server. It looks up the item's type, adds granted animals and
/// boards to the collection, and either shows the reward panel or queues the reward when the panel
/// is already open.
/// </summary>
public class Action2031 : GameAction {
	private ActionResult actionResult;

	public Action2031():base((int)ActionID.Action2031){
	}
	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
	}
	protected override void DecodePackage(NetReader reader)
	{
        actionResult = new ActionResult();

		actionResult["item_id"] = reader.getInt();
        actionResult["item_num"] = reader.getInt();
	
    }
	public override ActionResult GetResponseData()
	{
        int itemID = actionResult.Get<int>("item_id");
        int itemNum = actionResult.Get<int>("item_num");

        DataItem data = TableItem.Instance.GetData(itemID);
        // Refine_Device items return here, so they are neither added as units nor shown or queued
        // as a reward.
        if (data.itemtype == (int)Reward.Refine_Device)
        {
            return actionResult;
        }

        // A granted animal (item type 2) or board (3) joins the collection as its unit (itemId).
        if (data.itemtype == 2 || data.itemtype == 3) PlayerData.Instance.AddGrantedUnits(data.itemtype == 2, data.itemId, itemNum);

        // An active panel means a reward is already on screen, so this one is queued through
        // EnqueneRewards instead.
        if (!SystemBasis<UIFactory>.Instance.RewardPanel.activeInHierarchy)
        {
            SystemBasis<UIFactory>.Instance.RewardPanel.SetActive(true);
            SystemBasis<UIFactory>.Instance.RewardPanel.GetComponent<UI_Get>().ShowReward(itemID, itemNum);
        }
        else
        {
            PlayerData.Instance.EnqueneRewards( itemID, itemNum);
        }
        return actionResult;
    }
}
