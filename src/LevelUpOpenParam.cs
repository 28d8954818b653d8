/// <summary>
/// Panel open data for a grade change: grades before and after, gained frame, unlocked item, score
/// parts, and a showType that defaults to 1.
/// </summary>
public class LevelUpOpenParam : UIPanelOpenParamter
{
	public int grade_before;

	public int grade_after;

	public int gain_frame_id;

	public int score_last_season;

	public EShopItemType unlock_type;

	public int unlock_item_id;

	public int score_add;

	public int score_win_streak;

	public int score_cur;

	public int showType = 1;
}
