public class OpenDailyWinsUIParamter : UIPanelOpenParamter {
    /// <summary>
    /// 是否是战斗中打开截图界面
    /// </summary>
    public bool bInBattle = false;
}
