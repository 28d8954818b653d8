
/// <summary>
/// Plain public fields with no validation; icon and name stay null unless assigned.
/// </summary>
public class RoleInfo
{
    public int id;

    public int sex;

    public string icon;

    public string name;

    public int isOnline;

    // The recommend and search replies (Action2084, 2166) carry no grade: such a player shows at the lowest grade.
    public int championshipGradeID = 1;

    public int power;

    public int addType;

    public int battleType;

    public int bwin;

    public long timeDate;
}
