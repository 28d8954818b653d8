// 道具表: type is a PropType.
public class DataProps
{
    public uint id;
    public int type;
}
