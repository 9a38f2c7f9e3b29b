/*
 * Outcomes of combining sub-skill books.
 */
namespace HRBall.DataModel
{
    public enum SubSkillBookCombineResult
    {
        SUCCESS,
        GREAT_SUCCESS,
        ULTRA_SUCCESS
    }
}
