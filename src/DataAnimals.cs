// 动物表: one row a creature type (10001...); weapon_id points at TableWeapons.
public class DataAnimals
{
    public uint id;
    public int name_id;
    public int quality;
    public string icon;
    public string goodsIcon;
    public int unlock_group;
    public int weapon_id;
    public int item_id;
    public float ai_tactic_coe_to_animal;
    public float ai_tactic_coe_to_board;
    public float ai_tactic_coe_to_knot;
    public float ai_tactic_coe_to_rope;
}
