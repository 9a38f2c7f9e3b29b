namespace HRBall.Game
{
    /// <summary>
    /// カスタマイズが可能なキャラクタの種類
    /// </summary>
    public enum CustomizeCharacterType
    {
        /// <summary>
        /// 打者
        /// </summary>
        BATTER,

        /// <summary>
        /// 投手
        /// </summary>
        PITCHER,

        /// <summary>
        /// 捕手
        /// </summary>
        CATCHER,

        /// <summary>
        /// 走者
        /// </summary>
        RUNNER,

        /// <summary>
        /// 野手
        /// </summary>
        DEFENDER,
    }

}
