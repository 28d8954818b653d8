/*
 * Event payload carrying a stage's settlement result: money, win flag, score changes and
 * first-clear flags.
 */
using UnityEngine;

public class Event_StageAccount : EventParam
{
    //当前的金钱  
    public int sumMoney;  
    public int addMoney;
    public bool win;
    public int scoreChange;          //本关新增的分数
    public int stageScore;           //得本关的总分数
    public bool isFirstPass;      //是否是初次通关
    public bool isFirstS;          //是否是初次获得s
}
