// Stand-in for DOTween (DG.Tweening): src names only the namespace (UI_Buff, UI_Rate) and calls none of it.
namespace DG.Tweening
{
    public static class DOTween
    {
    }
}
