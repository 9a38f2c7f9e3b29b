/*
 * Represents one lineup slot (player id, origin id, position and order) and offers static helpers
 * that work on plain lists of slots. The helpers look slots up by player id, position or order
 * with List.Find. They also compare two lineups while ignoring list order, and they report slots
 * whose player cannot play the assigned position. FillEmptyLineupPlayers adds a slot for every
 * LineupOrder value the list lacks. FindInvalidPositionPlayer consults CommonData for the players
 * behind the ids.
 */
using Valvador.LitJson;
using System;
using System.Collections.Generic;

namespace HRBall.DataModel
{
    public class LineupPlayer
    {
        [JsonProperty("pid")]
        public long playerId;

        [JsonProperty("poi")]
        public long playerOriginId;

        [JsonProperty("lps")]
        public LineupPosition lineupPosition;

        [JsonProperty("lod")]
        public LineupOrder lineupOrder;

        /// <summary>
        /// Every field is a value type, so this shallow clone shares nothing with the original.
        /// </summary>
        public LineupPlayer Copy()
        {
            return (LineupPlayer)MemberwiseClone();
        }

        public static LineupPosition? GetLineupPosition(List<LineupPlayer> lineupPlayers, long playerNum)
        {
            LineupPlayer lineupPlayer = lineupPlayers.Find((LineupPlayer p) => p.playerId == playerNum);
            // Returns null when no slot holds the id.
            return (lineupPlayer != null) ? new LineupPosition?(lineupPlayer.lineupPosition) : default(LineupPosition?);
        }

        public static LineupPosition? GetLineupPosition(List<LineupPlayer> lineupPlayers, Player player)
        {
            return GetLineupPosition(lineupPlayers, player.id);
        }

        public static long? GetLineupPlayerNum(List<LineupPlayer> lineupPlayers, LineupPosition position)
        {
            LineupPlayer lineupPlayer = lineupPlayers.Find((LineupPlayer p) => p.lineupPosition == position);
            // Unlike GetLineupPosition, a missing slot yields 0 rather than null, so the caller
            // sees the same result as for a slot whose playerId is 0.
            return (lineupPlayer != null) ? new long?(lineupPlayer.playerId) : 0L;
        }

        public static long? GetLineupPlayerNum(List<LineupPlayer> lineupPlayers, LineupOrder lineupOrder)
        {
            LineupPlayer lineupPlayer = lineupPlayers.Find((LineupPlayer p) => p.lineupOrder == lineupOrder);
            return (lineupPlayer != null) ? new long?(lineupPlayer.playerId) : 0L;
        }

        /// <summary>
        /// Two lists match when they have the same count and every slot in list2 has a slot in
        /// list1 with the same playerId, order and position. List order is ignored, so the same
        /// slots listed in reverse order compare equal.
        /// </summary>
        public static bool EqualsLineup(List<LineupPlayer> list1, List<LineupPlayer> list2)
        {
            if (list1.Count != list2.Count)
            {
                return false;
            }
            using (List<LineupPlayer>.Enumerator enumerator = list2.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    LineupPlayer lineupPlayer = enumerator.Current;
                    // Only the first list1 slot with this id is compared, so a duplicate id in
                    // list1 is checked against its first occurrence only.
                    LineupPlayer lineupPlayer2 = list1.Find((LineupPlayer lp) => lp.playerId == lineupPlayer.playerId);
                    if (lineupPlayer2 == null || lineupPlayer2.lineupOrder != lineupPlayer.lineupOrder || lineupPlayer2.lineupPosition != lineupPlayer.lineupPosition)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        public static List<LineupPlayer> FindInvalidPositionPlayer(List<LineupPlayer> lineupPlayers)
        {
            List<LineupPlayer> list = new List<LineupPlayer>();
            foreach (LineupPlayer lineupPlayer in lineupPlayers)
            {
                // Ids not found in CommonData are left out of the result rather than reported.
                Player player = CommonData.FindPlayer(lineupPlayer.playerId);
                if (player != null && !lineupPlayer.lineupPosition.IsFit(player))
                {
                    list.Add(lineupPlayer);
                }
            }
            return list;
        }

        public static void FillEmptyLineupPlayers(List<LineupPlayer> lineupPlayers)
        {
            // Walks every LineupOrder value and adds a slot for each one the list lacks. The list
            // is changed in place, and each new slot keeps a playerId and playerOriginId of 0.
            LineupOrder[] values = (LineupOrder[])Enum.GetValues(typeof(LineupOrder));
            foreach (LineupOrder l in values)
            {
                LineupOrder lineupOrder = l;
                if (lineupPlayers.Find((LineupPlayer lp) => lp.lineupOrder == lineupOrder) == null)
                {
                    LineupPosition? lineupPosition = lineupOrder.GetLineupPosition();
                    LineupPlayer lineupPlayer = new LineupPlayer();
                    lineupPlayer.lineupOrder = lineupOrder;
                    if (lineupPosition.HasValue)
                    {
                        lineupPlayer.lineupPosition = lineupPosition.Value;
                    }
                    else
                    {
                        // For an order with no fixed position, takes the first batter position
                        // other than BP that no slot uses yet. Slots added earlier in this call
                        // count as used, so two such orders get different positions. If every
                        // position is taken, the new slot keeps the default position value.
                        LineupPosition[] batters = LineupPositionUtils.Batters;
                        foreach (LineupPosition p in batters)
                        {
                            LineupPosition position = p;
                            if (position != LineupPosition.BP && lineupPlayers.Find((LineupPlayer lp) => lp.lineupPosition == position) == null)
                            {
                                lineupPlayer.lineupPosition = position;
                                break;
                            }
                        }
                    }
                    lineupPlayers.Add(lineupPlayer);
                }
            }
        }
    }
}
