namespace HRBall.DataModel
{
    /// <summary>
    /// 交換チケットのアイテムコード
    /// </summary>
    public enum TradeTicketEnum
    {
        /// <summary>
        /// 通常交換チケット
        /// </summary>
        NORMAL_TRADE_TICKET = 80001,

        /// <summary>
        /// プレミアム交換チケット
        /// </summary>
        PREMIUM_TRADE_TICKET = 80002,
    }
}
