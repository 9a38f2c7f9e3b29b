namespace HRBall.DataModel
{
    /// <summary>
    /// 交換の状態
    /// </summary>
    public enum TradeStatus
    {
        /// <summary>
        /// 出品中
        /// </summary>
        REGISTER = 0,

        /// <summary>
        /// 購入済み
        /// </summary>
        PURCHASED,

        /// <summary>
        /// 交換成立
        /// </summary>
        CONFIRMED,

        /// <summary>
        /// 出品取消
        /// </summary>
        CANCELED,

        /// <summary>
        /// 有効期限切れ
        /// </summary>
        EXPIRED,

        /// <summary>
        /// 閉鎖後の取消
        /// </summary>
        CANCELED_AFTER_CLOSE,

        /// <summary>
        /// 取消済み扱い
        /// </summary>
        CANCELED_ALIAS
    }

    /// <summary>
    /// 交換の種類
    /// </summary>
    public enum TradeVolume
    {
        /// <summary>
        /// 出品の種類 大
        /// </summary>
        BIG,
        /// <summary>
        /// 出品の種類 中
        /// </summary>
        MIDDLE,
        /// <summary>
        /// 出品の種類 小
        /// </summary>
        SMALL,
    }
}
