/*
 * Classifies LineupPosition codes as batter or pitcher by membership in arrays built once from
 * attributes, and decides whether a player may fill a code. The IsFit overloads chain from Player
 * to PlayerOrigin to main and sub Position, ending in the switch that compares a code with one
 * Position. A null player or a null origin never fits.
 */
using Valvador.LitJson;
using System;

namespace HRBall.DataModel
{
    public static class LineupPositionUtils
    {
        public static readonly LineupPosition[] Batters = BatterAttribute.Select<LineupPosition>(null);

        public static readonly LineupPosition[] Pitchers = PitcherAttribute.Select<LineupPosition>(null);

        public static bool IsBatter(this LineupPosition code)
        {
            return 0 <= Array.IndexOf(Batters, code);
        }

        public static bool IsPitcher(this LineupPosition code)
        {
            return 0 <= Array.IndexOf(Pitchers, code);
        }

        public static bool IsFit(this LineupPosition code, Position position)
        {
            // Most codes fit only the Position of the same name. DH and BP accept any Position
            // whose IsBatter is true, and codes not listed here fit nothing.
            switch (code)
            {
                case LineupPosition.C:
                    return Position.C == position;
                case LineupPosition.B1:
                    return Position.B1 == position;
                case LineupPosition.B2:
                    return Position.B2 == position;
                case LineupPosition.B3:
                    return Position.B3 == position;
                case LineupPosition.SS:
                    return Position.SS == position;
                case LineupPosition.LF:
                    return Position.LF == position;
                case LineupPosition.CF:
                    return Position.CF == position;
                case LineupPosition.RF:
                    return Position.RF == position;
                case LineupPosition.DH:
                    return position.IsBatter();
                case LineupPosition.BP:
                    return position.IsBatter();
                case LineupPosition.SP:
                    return Position.SP == position;
                case LineupPosition.RP:
                    return Position.RP == position;
                case LineupPosition.CL:
                    return Position.CL == position;
                default:
                    return false;
            }
        }

        /// <summary>
        /// The sub position is tried only when the main one fails, and a null sub position is
        /// ignored. Example: code SS with main B2 and sub SS fails the first test and passes the
        /// second.
        /// </summary>
        public static bool IsFit(this LineupPosition code, Position mainPosition, Position? subPosition)
        {
            if (code.IsFit(mainPosition))
            {
                return true;
            }
            if (subPosition.HasValue && code.IsFit(subPosition.Value))
            {
                return true;
            }
            return false;
        }

        public static bool IsFit(this LineupPosition code, PlayerOrigin playerOrigin)
        {
            if (playerOrigin == null)
            {
                return false;
            }
            return code.IsFit(playerOrigin.mainPosition, playerOrigin.subPosition);
        }

        /// <summary>
        /// Reads the player's PlayerOrigin, so the fit depends only on the origin's main and sub
        /// positions.
        /// </summary>
        public static bool IsFit(this LineupPosition code, Player player)
        {
            if (player == null)
            {
                return false;
            }
            return code.IsFit(player.PlayerOrigin);
        }
    }
}
