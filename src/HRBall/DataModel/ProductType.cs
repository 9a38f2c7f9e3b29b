namespace HRBall.DataModel
{
    /// <summary>
    /// GOLD is pinned to 0, and the rest follow in order.
    /// </summary>
    public enum ProductType
    {
        GOLD = 0,
        DIAMOND, //일반 재화
        BALL, //볼
        BALL_CHARGE_TICKET,//볼충전권
        TEAM_NAME_CHANGE_ITEM, //구단명변경권
        PREFERED_TEAM_CHANGE_ITEM, //응원팀변경권
        PLAYER_LOCKER_EXTEND_ITEM, //선수락커확장권
    }
}
