namespace HRBall.DataModel
{
    /// <summary>
    /// ティッカーの種類
    /// </summary>
    public enum TickerType
    {
        /// <summary>
        /// お知らせ
        /// </summary>
        NOTICE = 0,

        /// <summary>
        /// クランのお知らせ
        /// </summary>
        CLAN_NOTICE,

        /// <summary>
        /// 交換
        /// </summary>
        TRADE,

        /// <summary>
        /// レジェンド獲得
        /// </summary>
        GET_LEGEND,

        /// <summary>
        /// スーパーヒーロー獲得
        /// </summary>
        GET_SUPER_HERO,

        /// <summary>
        /// ヒーロー獲得
        /// </summary>
        GET_HERO,
    }
}
