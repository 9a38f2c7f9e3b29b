namespace HRBall.DataModel
{
    /// <summary>
    /// ウィークリーミッション報酬の種別
    /// </summary>
    public enum WeeklyMissionRewardType
    {
        /// <summary>
        /// 項目の達成
        /// </summary>
        ACHIEVE,

        /// <summary>
        /// ビンゴ1列
        /// </summary>
        BINGO_LINE,

        /// <summary>
        /// ビンゴ全列
        /// </summary>
        BINGO_ALL,
    }
}
