using UnityEngine;

/*
 * 事件打开页面的传递参数
 */

public class OpenStageAccountPrama : UIPanelOpenParamter
{
    //教学关ID
    public int TutatialStageID;
}
