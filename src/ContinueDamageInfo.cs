/// <summary>
/// One buff or damage-over-time entry on a battle piece (_buffType holds a BuffType number); entries are changed in place.
/// </summary>
public class ContinueDamageInfo
{
    public double _damage;
    public int _damageCounts;
    public int _buffType;
    public bool _firstIn;
    public int _tFromAniPosID;
}
