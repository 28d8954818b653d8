/// <summary>
/// Gives a name to one object type id so code can use the name.
/// </summary>
public enum ObjTypeId
{
    茅草 = 10012,
}
