namespace HRBall.DataModel
{
    /// <summary>
    /// GRADE1 starts at 1, so each value equals its grade number, 1 to 7.
    /// </summary>
    public enum SubSkillBookGrade
    {
        GRADE1 = 1,
        GRADE2,
        GRADE3,
        GRADE4,
        GRADE5,
        GRADE6,
        GRADE7,
    }
}
