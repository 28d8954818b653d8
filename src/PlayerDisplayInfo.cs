/// <summary>
/// What a player card shows about a player.
/// </summary>
public class PlayerDisplayInfo
{
    /// <summary>
    /// Nothing here sets a default, so any field left unset keeps the language default: 0 for the
    /// int fields, null for the string fields and formationData, and false for the two bools.
    /// </summary>
    public int role_id;
    public string role_name;
    public string role_icon;
    public int role_level;
    public int role_exp;
    public int role_sex;
    public int head_frame_id;
    public int achiviment_level;
    public string achieveIconStr;
    public int favorite_animal_id;
    /// <summary>
    /// The only class-typed field, so readers of this field must allow for null when no formation
    /// was assigned.
    /// </summary>
    public FormationData formationData;
    public int friends_counts;
    public int grade_id;
    public int user_rank;
    public int online_time;
    public int popularity;
    public string province;
    public int score_best;
    public int score_normal;
    public int sum_win;
    public int sum_lose;
    public int role_seasons;
    public int winStreak_max;
    public int winStreak_cur;
    public bool isSelf;
    public bool is_online;
}
