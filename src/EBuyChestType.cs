/// <summary>
/// Chest purchase kinds; Super, numbered 1, is its only member.
/// </summary>
public enum EBuyChestType
{
    Super = 1,
}
