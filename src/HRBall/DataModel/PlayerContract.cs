namespace HRBall.DataModel
{
    /// <summary>
    /// One of a player's contracts, as TeamInfoPlayerDetail sends them ("playerContracts") for the user's own
    /// player. The client reads only the contract's player (PlayerBigCardPopup.OpenContract).
    /// </summary>
    public class PlayerContract
    {
        public Player player;
    }
}
