/// <summary>
/// Timed event ids; Self_Increase hands out a new id above 200000 for each event.
/// </summary>
public enum TimeEventType
{
    TICK_TIME_EVENT_ID = 1,
    Battle_End = 2,
    Self_Increase = 200000,
}
