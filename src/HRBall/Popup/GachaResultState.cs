namespace HRBall.Popup
{
    /// <summary>
    /// ガチャ結果の状態
    /// </summary>
    public enum GachaResultState
    {
        Buy = 0,
        GoodsLack,
        InventoryLack,      // インベントリ空き少ない
        InventoryClear,     // インベントリ数からガチャ実行不可能
        /// <summary>
        /// Max equals the number of states above it (4), so keep it last.
        /// </summary>
        Max
    }
}
