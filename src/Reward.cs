/// <summary>
/// Item types that get no reward popup (DataItem.itemtype).
/// </summary>
public enum Reward
{
    Refine_Device = 17,
}
