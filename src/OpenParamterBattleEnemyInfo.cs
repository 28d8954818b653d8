/*
 * Screen-opening parameter that carries an opponent's display data: icon, name, score, head frame,
 * ranks, provinces, grade and level.
 */
using UnityEngine;

public class OpenParamterBattleEnemyInfo : UIPanelOpenParamter
{
    public string icon;
    public string name;
    public int score;
    public int id;
    public int headframeid;
    public int enemy_toprank;
    public string _myProvince;
    public string _enemyProvince;
    public int grade_id;
    public int enemy_level;
}
