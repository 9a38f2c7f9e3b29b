/*
 * Wraps the player origins as a serializable list and converts them to and from a dictionary keyed
 * by playerOriginId. The list order follows the source dictionary's enumeration order.
 */
using System;
using System.Collections.Generic;

namespace HRBall.DataModel
{
    [Serializable]
    public class PlayerOriginContainer
    {
        public List<PlayerOrigin> playerOrigins;

        /// <summary>
        /// Leaves playerOrigins null, so ToDictionary on such an instance throws until the list is
        /// set.
        /// </summary>
        public PlayerOriginContainer()
        {
        }

        public PlayerOriginContainer(Dictionary<long, PlayerOrigin> dict)
        {
            playerOrigins = new List<PlayerOrigin>();
            playerOrigins.AddRange(dict.Values);
        }

        public Dictionary<long, PlayerOrigin> ToDictionary()
        {
            var dict = new Dictionary<long, PlayerOrigin>();
            // An id that appears more than once keeps the last entry in the list.
            playerOrigins.ForEach(p => dict[p.playerOriginId] = p);
            return dict;
        }
    }
}
