namespace HRBall.DataModel
{    
    /// <summary>
    /// Facilities versus their parts.
    /// </summary>
    public enum TeamFacilityInventoryType
    {
        TEAM_FACILITY,        //구단 시설
        PARTS                           //시설 부품
    }
}
