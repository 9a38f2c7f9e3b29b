/*
 * Three skill groups, BATTER, PITCHER and COMMON, numbered 0 to 2.
 */
namespace HRBall.DataModel
{
    /// <summary>
    /// 特別練習のタイプ
    /// </summary>
    public enum TeamSkillGroup
    {
        BATTER = 0,
        PITCHER,
        COMMON,
    }
}
