namespace HRBall.DataModel
{
    /// <summary>
    /// Shop categories.
    /// </summary>
    public enum ShopType
    {
        DIAMOND,//다이아몬드
        DIAMOND_PACKAGE,
        COMMON_ITEM,//구단명 변경권, 응원구단변경권, 파밍권
        BALL_CHARGE_TICKET, //볼 충전권
        BALL_CHARGE
    }
}
