/*
 * Classifies LineupOrder values by membership in three arrays. The arrays are built once, when the
 * class is first used, from the Batter, Pitcher and Starter attributes. Bench hitter, bullpen and
 * closing checks are derived from these arrays. Membership tests are linear Array.IndexOf scans.
 * Sort order and the default lineup position are read from attributes on the enum member.
 */
using Valvador.LitJson;
using System;

namespace HRBall.DataModel
{
    public static class LineupOrderUtils
    {
        public static readonly LineupOrder[] Batters = BatterAttribute.Select<LineupOrder>(null);

        public static readonly LineupOrder[] Pitchers = PitcherAttribute.Select<LineupOrder>(null);

        public static readonly LineupOrder[] Starters = StarterAttribute.Select<LineupOrder>(null);

        public static bool IsBatter(this LineupOrder lineupOrder)
        {
            return 0 <= Array.IndexOf(Batters, lineupOrder);
        }

        public static bool IsPitcher(this LineupOrder lineupOrder)
        {
            return 0 <= Array.IndexOf(Pitchers, lineupOrder);
        }

        public static bool IsStarter(this LineupOrder lineupOrder)
        {
            return 0 <= Array.IndexOf(Starters, lineupOrder);
        }

        /// <summary>
        /// Any batter order that is not also in Starters counts as a bench hitter.
        /// </summary>
        public static bool IsBenchHitter(this LineupOrder lineupOrder)
        {
            return lineupOrder.IsBatter() && !lineupOrder.IsStarter();
        }

        public static bool IsBullpenPitcher(this LineupOrder lineupOrder)
        {
            return lineupOrder.IsPitcher() && !lineupOrder.IsStarter();
        }

        /// <summary>
        /// True only for CL, and only if CL is in Pitchers and not in Starters.
        /// </summary>
        public static bool IsClosingPitcher(this LineupOrder lineupOrder)
        {
            return lineupOrder.IsBullpenPitcher() && LineupOrder.CL == lineupOrder;
        }

        public static int GetOrder(this LineupOrder lineupOrder)
        {
            return OrderAttribute.GetOrder(lineupOrder);
        }

        /// <summary>
        /// Returns null when the member has no LineupPositionAttribute; callers such as
        /// FillEmptyLineupPlayers and the tutorial builder then choose a free batter position
        /// themselves.
        /// </summary>
        public static LineupPosition? GetLineupPosition(this LineupOrder lineupOrder)
        {
            return LineupPositionAttribute.GetLineupPosition(lineupOrder);
        }
    }
}
