/*
 * Six tip categories, from All at 0 to StrikeDerby at 5.
 */
namespace HRBall.View
{
    /// <summary>
    /// ローディング中に表示するTipsの種類
    /// </summary>
    public enum LoadingTipType
    {
        All = 0,
        Single,
        Growth,
        Ranking,
        HomerunDerby,
        StrikeDerby,
    }
}
