namespace HRBall.DataModel
{
    /// <summary>
    /// チュートリアルのステップ
    /// </summary>
    public enum TutorialStep
    {
        /// <summary>
        /// ロビースワイプ誘導
        /// </summary>
        LOBBY_SWIPE,

        /// <summary>
        /// オーダー変更誘導
        /// </summary>
        ORDER_CHANGE,

        /// <summary>
        /// 無料ガチャ引き
        /// </summary>
        FREE_GACHA,

        /// <summary>
        /// シングルリーグ生成
        /// </summary>
        SINGLE_LEAGUE_CREATE,

        /// <summary>
        /// シングルリーグゲーム開始誘導
        /// </summary>
        SINGLE_LEAGUE_GAME_START,

        /// <summary>
        /// シングルリーグインゲーム誘導
        /// </summary>
        SINGLE_LEAGUE_INGAME,

        /// <summary>
        /// プレゼントの受取
        /// </summary>
        GIFT_RECIEVE,

        /// <summary>
        /// チケットガチャ引き
        /// </summary>
        TICKET_GACHA,

        /// <summary>
        /// チュートリアル完了
        /// </summary>
        FINISH
    }

    /// <summary>
    /// チュートリアルの発生トリガー
    /// </summary>
    public enum TutorialTrigger
    {
        /// <summary>
        /// 選手の生成上限到達
        /// </summary>
        PLAYER_LIMIT_PASS,
        /// <summary>
        /// サブスキルブックを合成した
        /// </summary>
        COMBINE_SUB_SKILL_BOOK,
        /// <summary>
        /// 育成施設を建設した
        /// </summary>
        BUILD_TEAM_FACILITY,
        /// <summary>
        /// ホームランダービーのインゲーム誘導
        /// </summary>
        MINI_GAME_HOMERUN_DERBY_INGAME_GUIDE,
        /// <summary>
        /// ストライクダービーのインゲーム誘導
        /// </summary>
        MINI_GAME_STRIKE_DERBY_INGAME_GUIDE,
    }
}
