namespace HRBall.DataModel
{
    /// <summary>
    /// The th part of a game team the server sends. SingleLeagueReadyPopup reads only th.selected: at the end of the
    /// single-league tutorial it becomes user.singleLeagueWin. Its key is the field name (the server's is unknown).
    /// </summary>
    public partial class GameTeam
    {
        public GameTeamTh th = new GameTeamTh();
    }

    public class GameTeamTh
    {
        public bool selected;
    }
}
