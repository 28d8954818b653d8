/// <summary>
/// Data for one match result: totals after the match together with what changed this match.
/// </summary>
public class Event_Account : EventParam
{
    public int sumExp;  // 总经验数
    public int addExp;  // 新增经验数
    public int sumMoney;    // 总钱数
    public int addMoney;    // 新增钱数
    public int extraAddMoney;   // 贵族额外增加的金钱
    public int extraAddDiamond; // 贵族额外增加的钻石
    public int score;   // 对战得分
    public int sumWin;  // 总胜利次数
    public int sumlose; // 总失败次数
    public bool win;    // 是否获胜
    public int gain_chest_idx;  // 得到铜箱子经验的宝箱idx
    public int WinStreak;  // 连胜
    public int otherModeWinStreak;  // 其他模式下的连胜
    public int game_type;   // 对战类型
    public int win_friends;
    public int lose_friends;
    /// <summary>
    /// stage_score is the total after the match and score_changes is how much it changed, so the
    /// earlier total is stage_score minus score_changes.
    /// </summary>
    public int stage_score; //当前总分
    public int today_relax_rank_win_count;  //悠闲棋个人赛，今天胜场
    public int score_changes;   //当前总分变化量
    public int rest_win_times_get_double_video_award;   //剩余获胜次数可获得额外奖励

}
