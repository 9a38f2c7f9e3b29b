/*
 * Side of a game; AWAY is 0, so default(HomeAway) is AWAY.
 */
using UnityEngine;

namespace HRBall.DataModel {
    public enum HomeAway {
        AWAY,
        HOME
    }
}
