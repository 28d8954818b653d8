using System.Collections.Generic;

// 教学关表: tactics maps a turn to the TableAITactic id the AI plays; invincible_pos_id lists the
// ATKIDs that cannot die in that stage.
public class DataTutotialStageTabel
{
    public uint id;
    public Dictionary<int, int> tactics;
    public List<int> invincible_pos_id;
}
