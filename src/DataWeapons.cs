// 武器表: one row a weapon; its attack on each kind of target, flight and hit effects and sounds.
public class DataWeapons
{
    public uint id;
    public int animal_id;
    public int base_atn_to_rope;
    public int base_atn_to_board;
    public int base_atn_to_knot;
    public int base_atn_to_animal;
    public int base_atn_to_balloon;
    public int base_atn_to_stone;
    public float display_atn_to_rope;
    public float display_atn_to_board;
    public float display_atn_to_aniaml;
    public float velocityCOE;
    public float destory_time;
    public int on_fly_audio_id;
    public int hit_animal_audio_id;
    public int hit_board_hard_audio_id;
    public int hit_board_soft_audio_id;
    public int hit_rope_hard_audio_id;
    public int hit_rope_soft_audio_id;
    public int[] trail_effects;
    public int[] draged_effects;
    public int[] hit_effects;
    public bool stop_trail_when_hit;
    public int large_num_enemy_weight;
    public int small_num_enemy_weight;
}
