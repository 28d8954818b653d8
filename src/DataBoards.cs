// 骨牌表: one row a board type (12001...); board_type lists the TableBoardShape id for each layer.
public class DataBoards
{
    public uint id;
    public int name_id;
    public int quality;
    public string icon;
    public string ropeIcon;
    public string knotIcon;
    public string goodsIcon;
    public int unlock_group;
    public int[] board_type;
    public int rope_base_hp;
    public int board_base_hp;
    public int knot_base_hp;
    public float display_rope_hp;
    public float display_board_hp;
}
