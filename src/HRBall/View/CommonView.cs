namespace HRBall.View
{
    /// <summary>
    /// State shared by the screens.
    /// </summary>
    public static class CommonView
    {
        /// <summary>
        /// Set when a lineup player is substituted outside the lineup screen.
        /// </summary>
        public static bool inLineupChange;
    }
}
