using System.Collections.Generic;

// AI策略表: a tactic for an AI animal type on a layer; rate is its weight in the roulette.
public class DataAITactic
{
    public uint id;
    public string name;
    public int animalID;
    public int animalLayer;
    public List<int> enemyRest;
    public int[] attackPos;
    public int analysisType;
    public int[] analysisStr;
    public float comboRate;
    public float rate;
    public int bForceHighAttack;
}
