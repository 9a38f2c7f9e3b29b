namespace HRBall.DataModel
{
    /// <summary>
    /// Kinds of team facility reports.
    /// </summary>
    public enum TeamFacilityReportType
    {
        FAME_ACHIEVE,
        FACILITY_BUILD_COMPLETE,
        BUILD_ASSISTED,
        STAMPED,
        TRAINING_CENTER
    }
}
