/// <summary>
/// Kind of battle piece; table rows (AI tactics) hold these numbers.
/// </summary>
public enum ObjType
{
    Null = 0,
    Animal = 1,
    Board = 2,
    Rope = 3,
    Knot = 4,
}
