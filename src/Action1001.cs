/// <summary>
/// Handler for message 1001: pushed when the server pairs this player with an enemy: the match details that NetManager.matched_call_back
/// reads from its Callback event.
/// </summary>
public class Action1001 : GameAction
{
	private ActionResult actionResult;

	public Action1001()
		: base(1001)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
	}

	/// <summary>
	/// Each read moves the reader forward, so these fields must keep exactly the order the server
	/// writes them in. Adding, dropping or swapping one read would shift every value after it into
	/// the wrong key.
	/// </summary>
	protected override void DecodePackage(NetReader reader)
	{
		this.actionResult = new ActionResult();
		// Kept as the raw int here. Unlike b_attack_first and IsRevenge, it is not turned into a
		// bool.
		this.actionResult["enemy_is_robot"] = reader.getInt();
		this.actionResult["muti_score"] = reader.getFloat();
		this.actionResult["enemy_name"] = reader.readString();
		this.actionResult["enemy_rank"] = reader.getInt();
		this.actionResult["enemy_score"] = reader.getInt();
		this.actionResult["enemy_icon"] = reader.readString();
		this.actionResult["enemy_id"] = reader.getInt();
		this.actionResult["enemy_head_frame_id"] = reader.getInt();
		this.actionResult["enemy_top_rank"] = reader.getInt();
		this.actionResult["enemy_grade"] = reader.getInt();
		this.actionResult["enemy_province"] = reader.readString();
		this.actionResult["enemy_formation_str"] = reader.readString();
		this.actionResult["battle_key"] = reader.readString();
		this.actionResult["battle_type"] = reader.getInt();
		// A single byte becomes a bool, with any nonzero value counting as true: 0 gives false,
		// while 1 or 2 give true.
		this.actionResult["b_attack_first"] = reader.getByte() != 0;
		this.actionResult["battle_server_url"] = reader.readString();
		this.actionResult["enemy_other_mode_win_streak"] = reader.getInt();
		this.actionResult["IsRevenge"] = reader.getByte() != 0;
		this.actionResult["enemy_level"] = reader.getInt();
		this.actionResult["arcade_mode"] = reader.readString();
		// The ai_* values are read for every match, because the wire layout is fixed whether or
		// not the enemy is a robot.
		this.actionResult["ai_iq"] = reader.getFloat();
		this.actionResult["ai_formation_power"] = reader.getInt();
		this.actionResult["ai_formation_similarity"] = reader.getInt();
		this.actionResult["ai_level"] = reader.getInt();
		this.actionResult["ai_score"] = reader.getInt();
		this.actionResult["ai_attribute_decrease_coe_attack"] = reader.getFloat();
		this.actionResult["ai_attribute_decrease_coe_hp"] = reader.getFloat();
	}

	/// <summary>
	/// Nothing is stored in NetManager or PlayerData here. Every match detail reaches the game only
	/// through whoever reads this ActionResult.
	/// </summary>
	public override ActionResult GetResponseData()
	{
		return this.actionResult;
	}
}
