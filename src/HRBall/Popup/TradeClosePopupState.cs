namespace HRBall.Popup
{
    /// <summary>
    /// What TradeClosePopup shows of a trade: the players of a taken listing (WishPlayerList).
    /// </summary>
    public enum TradeClosePopupState
    {
        WishPlayerList,
    }
}
