namespace HRBall.DataModel
{
    /// <summary>
    /// Starts at 1, so LEVELn has value n and 0 is no named level.
    /// </summary>
    public enum TrainingCenterLevel
    {
        LEVEL1 = 1 ,
        LEVEL2,
        LEVEL3,
        LEVEL4,
        LEVEL5,
        LEVEL6,
        LEVEL7,
        LEVEL8,
        LEVEL9,
        LEVEL10,
        LEVEL11,
        LEVEL12,
        LEVEL13,
        LEVEL14,
        LEVEL15,
    }

    /// <summary>
    /// 訓練報酬タイプ
    /// </summary>
    public enum TrainingCenterRewardType
    {
        /// <summary>
        /// サブスキルブック
        /// </summary>
        SUB_SKILL_BOOK_LEVEL_1 = 0,
        /// <summary>
        /// Book levels 1–3 take values 0–2, so the value is the level minus one.
        /// </summary>
        SUB_SKILL_BOOK_LEVEL_2,
        SUB_SKILL_BOOK_LEVEL_3,
        /// <summary>
        /// インゲームアイテム
        /// </summary>
        INGAME_ITEM,
        /// <summary>
        /// 育成施設パーツ
        /// </summary>
        TEAM_FACILITY_PARTS,
        /// <summary>
        /// ゴールド
        /// </summary>
        GOLD,
    }

    /// <summary>
    /// NONE is 0, so a default TrainingStatus means nothing is set.
    /// </summary>
    public enum TrainingStatus
    {
        /// <summary>
        /// 何も設定していない状態
        /// </summary>
        NONE = 0,
        /// <summary>
        /// 訓練中
        /// </summary>
        TRAINING,
        /// <summary>
        /// 訓練完了
        /// </summary>
        FINISHED,
        /// <summary>
        /// 最終報酬確認済み
        /// </summary>
        DONE,
    }
}
