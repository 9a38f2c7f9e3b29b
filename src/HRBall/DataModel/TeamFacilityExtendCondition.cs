namespace HRBall.DataModel
{
    /// <summary>
    /// FACILITY3 through FACILITY10 take values 0 to 7, and VETERAN1 through VETERAN5 continue at 8
    /// to 12.
    /// </summary>
    public enum TeamFacilityExtendCondition
    {
        FACILITY3,
        FACILITY4,
        FACILITY5,
        FACILITY6,
        FACILITY7,
        FACILITY8,
        FACILITY9,
        FACILITY10,


        VETERAN1,
        VETERAN2,
        VETERAN3,
        VETERAN4,
        VETERAN5,
    }
}
