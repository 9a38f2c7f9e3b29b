/*
 * Sorts Position values into batter, pitcher, starting-pitcher and relief-pitcher groups once, in
 * the static constructor, and answers membership through extension methods. Each check is a linear
 * Array.IndexOf scan over a small array.
 */
using System;

namespace HRBall.DataModel
{
    public static class PositionUtils
    {
        public static readonly Position[] Batters;
        public static readonly Position[] Pitchers;
        public static readonly Position[] StartingPitchers;
        public static readonly Position[] ReliefPitchers;

        static PositionUtils()
        {
            Batters = BatterAttribute.Select<Position>();
            Pitchers = PitcherAttribute.Select<Position>();
            // StartingPitchers must be assigned before ReliefPitchers, because the relief filter
            // reads it; a relief pitcher is any pitcher position not in StartingPitchers.
            StartingPitchers = new[] {Position.SP};
            ReliefPitchers = PitcherAttribute.Select<Position>(code => Array.IndexOf(StartingPitchers, code) < 0);
        }

        public static bool IsBatter(this Position code)
        {
            return Array.IndexOf(Batters, code) >= 0;
        }

        public static bool IsPitcher(this Position code)
        {
            return Array.IndexOf(Pitchers, code) >= 0;
        }

        public static bool IsStartingPitcher(this Position code)
        {
            return Array.IndexOf(StartingPitchers, code) >= 0;
        }

        public static bool IsReliefPitcher(this Position code)
        {
            return Array.IndexOf(ReliefPitchers, code) >= 0;
        }
    }
}
