// 联赛段位表: one row a league grade (1...); need_score is the lowest score of the grade.
public class DataChampionConfig
{
    /// <summary>
    /// The row key; the remaining fields are per-grade values read from the table.
    /// </summary>
    public uint id;
    public int big_group_id;
    public int need_score;
    public int group_star_count;
    public string grade_cup_icon;
    public int grade_name_id;
    public int grade_name_simple_id;
    public string bg;
    public int reward_head_frame;
    public int season_diamond_add;
    public int season_banana_add;
    public int win_banana_add;
    /// <summary>
    /// The R_, SR_ and SSR_ fields come in groups of three, one per tier.
    /// </summary>
    public int R_award_multi;
    public int SR_award_multi;
    public int SSR_award_multi;
    /// <summary>
    /// The _ABB rate fields repeat the R, SR, SSR triple twice as floats: three for actors and
    /// three for boards.
    /// </summary>
    public float R_rate_actor_ABB;
    public float SR_rate_actor_ABB;
    public float SSR_rate_actor_ABB;
    public float R_rate_board_ABB;
    public float SR_rate_board_ABB;
    public float SSR_rate_board_ABB;
    public float DivideRate;
    public float min_banana_award_multi;
    public float max_banana_award_multi;
    /// <summary>
    /// An int array whose length this class does not fix.
    /// </summary>
    public int[] priceArr_ABB;
}
