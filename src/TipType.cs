/// <summary>
/// Values for TipOpenParamter.Type; Okay is 0 and OkayAndCancel is 1.
/// </summary>
public enum TipType
{
    Okay = 0,
    OkayAndCancel,
}
