/// <summary>
/// Platform ids numbered from zero, each member's value being its declared position.
/// </summary>
public enum PLATFORM_ID_ENUM
{
    PID_BRADELOR = 0,
    PID_QQ,
    PID_WECHAT,
    PID_FB,
    PID_GP,
    PID_GC,
}
