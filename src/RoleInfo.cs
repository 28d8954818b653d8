
/// <summary>
/// Plain public fields with no validation; icon and name stay null unless assigned.
/// </summary>
public class RoleInfo
{
    public int id;

    public int sex;

    public string icon;

    public string name;
}
