/// <summary>
/// An enum with one member, Friend, whose underlying value is 2.
/// </summary>
public enum RecordAcquireType
{
    Friend = 2,
}
