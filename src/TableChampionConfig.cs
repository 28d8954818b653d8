using System.Collections.Generic;

public class TableChampionConfig : DataTableBase<DataChampionConfig>
{
    public TableChampionConfig()
    {
        _data_dummy = new Dictionary<uint, DataChampionConfig>();
    }

    public static TableChampionConfig Instance
    {
        get { return Singleton<TableChampionConfig>.Instance; }
    }

    /// <summary>
    /// The highest grade whose need_score the score reaches; the lowest grade below all of them.
    /// </summary>
    public DataChampionConfig GetGradeByScore(int score)
    {
        DataChampionConfig best = null;
        DataChampionConfig lowest = null;
        foreach (DataChampionConfig data in GetMap().Values)
        {
            if (lowest == null || data.need_score < lowest.need_score)
            {
                lowest = data;
            }
            if (data.need_score <= score && (best == null || data.need_score > best.need_score))
            {
                best = data;
            }
        }
        return best != null ? best : lowest;
    }

    /// <summary>
    /// Stars won inside the grade: its score span up to the next grade's need_score is cut into
    /// group_star_count parts. The top grade has no next one and counts a star a 100 points.
    /// </summary>
    public int GetStarCountByScore(int score, int grade)
    {
        DataChampionConfig data = GetData(grade);
        if (data == null)
        {
            return 0;
        }
        int over = score - data.need_score;
        if (over <= 0)
        {
            return 0;
        }
        DataChampionConfig next = HasData(grade + 1) ? GetData(grade + 1) : null;
        if (next == null || next.need_score <= data.need_score || data.group_star_count <= 0)
        {
            return over / 100;
        }
        int span = next.need_score - data.need_score;
        return System.Math.Min(data.group_star_count, over * data.group_star_count / span);
    }
}
