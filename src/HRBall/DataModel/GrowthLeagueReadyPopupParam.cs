/*
 * Plain holder, with no JSON attributes, of a game id, a match number, the home or away side, both
 * teams' origins and three integer buff values.
 */
namespace HRBall.DataModel
{
    public class GrowthLeagueReadyPopupParam
    {
        public long gameId;
        public int matchNumber;
        public HomeAway homeAway;
        public TeamOrigin awayOrigin;
        public TeamOrigin homeOrigin;
        public int trainingExpBuff;
        public int trainingAbilityBuff;
        public int eventCardAbilityBuff;
        
    }
}
