/*
 * Orders player origins by ascending playerOriginId; a null argument throws on member access.
 */
using System.Collections.Generic;

namespace HRBall.DataModel
{
    public class PlayerOriginIdComparer : IComparer<PlayerOrigin>
    {
        public int Compare(PlayerOrigin x, PlayerOrigin y)
        {
            return x.playerOriginId.CompareTo(y.playerOriginId);
        }
    }
}
