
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

    public int championshipGradeID;

    public int power;

    public int addType;

    public int battleType;

    public int bwin;

    public long timeDate;
}
