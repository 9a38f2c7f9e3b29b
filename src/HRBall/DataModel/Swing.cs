namespace HRBall.DataModel
{
    /// <summary>
    /// Swing kinds, with NONE as value 0.
    /// </summary>
    public enum Swing
    {
        NONE,
        NORMAL,
        BUNT //번트
    }
}
