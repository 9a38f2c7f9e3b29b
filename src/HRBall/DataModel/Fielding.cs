/*
 * Records one player's fielding play inside a plate appearance result, with per-player counters
 * that the static helpers sum across a list. IngameState uses the sums for errors and outs, and
 * PaResultTextUtils uses them to tell a steal from a caught steal.
 */
using Valvador.LitJson;
using System.Collections.Generic;

namespace HRBall.DataModel
{
    public class Fielding
    {
        [JsonProperty("pid")]
        public long playerId;

        [JsonProperty("pos")]
        public IngamePosition position;

        [JsonProperty("act")]
        public FieldingAction action;

        [JsonProperty("b")]
        public Base? fieldingBase;

        public int a;
        public int po;
        public int e;
        public int pb;

        public Fielding()
        {
        }

        /// <summary>
        /// A null list counts as zero errors.
        /// </summary>
        public static int CountE(List<Fielding> fieldings)
        {
            int e = 0;
            if (fieldings != null)
            {
                foreach (Fielding f in fieldings)
                {
                    e += f.e;
                }
            }
            return e;
        }

        /// <summary>
        /// Put-outs are summed the same way, and a null list gives 0; IngameState adds the total to
        /// Outs.
        /// </summary>
        public static int CountPO(List<Fielding> fieldings)
        {
            int po = 0;
            if (fieldings != null)
            {
                foreach (Fielding f in fieldings)
                {
                    po += f.po;
                }
            }
            return po;
        }
    }
}
