namespace HRBall.View
{
    /// <summary>
    /// 交換チケットの種類
    /// </summary>
    public enum TradeTicketType
    {
        /// <summary>
        /// Values 0 and 1 here differ from the item codes 80001 and 80002 in TradeTicketEnum.
        /// </summary>
        Tticket = 0,
        Pticket,
    }
}
