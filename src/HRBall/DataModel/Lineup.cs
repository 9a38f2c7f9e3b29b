/*
 * Holds one lineup: its player slots, its type, its order and combo skills and whether it may be
 * changed, each read from a short JSON key. The lookups find a slot by player id, position or
 * batting order with List.Find, so each returns the first match or null, and each needs
 * lineupPlayers to be set. The skill counters treat a missing skill list as empty.
 * ApplyLineupSkill and UpdateTeamPower reach outside the lineup and write into the players and the
 * team held by CommonData.
 */
using Valvador.LitJson;
using System.Collections.Generic;

namespace HRBall.DataModel
{
    [JsonAutoDetect(Property = false)]
    public class Lineup
    {
        [JsonProperty("lps")]
        public List<LineupPlayer> lineupPlayers;

        [JsonProperty("lut")]
        public LineupType lineupType;

        [JsonProperty("osk")]
        public List<LineupSkill> orderSkills;

        [JsonProperty("csk")]
        public List<LineupSkill> comboSkills;

        [JsonProperty("tfa")]
        public PlayerAbility teamFacilityAbility;

        [JsonProperty("chb")]
        public bool changable;

        [JsonProperty("ucm")]
        public string unchangableMsg;

        [JsonProperty("ucd")]
        public string unchangableDescription;

        /// <summary>
        /// A null list counts as zero, and every skill is counted whether or not its apply flag is
        /// set.
        /// </summary>
        public int OrderSkillCount
        {
            get
            {
                return (orderSkills != null) ? orderSkills.Count : 0;
            }
        }

        public int ComboSkillCount
        {
            get
            {
                return (comboSkills != null) ? comboSkills.Count : 0;
            }
        }

        /// <summary>
        /// Counts only skills whose apply flag is true, and a null list gives 0; for example, three
        /// skills with two applied give 2.
        /// </summary>
        public int AppliedOrderSkillCount
        {
            get
            {
                if (orderSkills == null)
                {
                    return 0;
                }
                return orderSkills.FindAll((LineupSkill e) => e.apply).Count;
            }
        }

        public int AppliedComboSkillCount
        {
            get
            {
                if (comboSkills == null)
                {
                    return 0;
                }
                return comboSkills.FindAll((LineupSkill e) => e.apply).Count;
            }
        }

        /// <summary>
        /// Returns the first slot whose playerId matches, or null; lineupPlayers must not be null.
        /// </summary>
        public LineupPlayer GetLineupPlayer(long playerId)
        {
            return lineupPlayers.Find((LineupPlayer p) => p.playerId == playerId);
        }

        public LineupPlayer GetLineupPlayer(LineupPosition lineupPosition)
        {
            return lineupPlayers.Find((LineupPlayer p) => p.lineupPosition == lineupPosition);
        }

        public LineupPlayer GetLineupPlayer(LineupOrder lineupOrder)
        {
            return lineupPlayers.Find((LineupPlayer p) => p.lineupOrder == lineupOrder);
        }

        /// <summary>
        /// Returns null rather than a position when the id is not in the lineup.
        /// </summary>
        public LineupPosition? GetLineupPosition(long playerNum)
        {
            return LineupPlayer.GetLineupPosition(lineupPlayers, playerNum);
        }

        public LineupPosition? GetLineupPosition(Player player)
        {
            return GetLineupPosition(player.id);
        }

        /// <summary>
        /// Delegates to LineupPlayer.GetLineupPlayerNum, which yields 0, not null, when no slot has
        /// the position.
        /// </summary>
        public long? GetLineupPlayerNum(LineupPosition position)
        {
            return LineupPlayer.GetLineupPlayerNum(lineupPlayers, position);
        }

        /// <summary>
        /// Each slot is copied with LineupPlayer.Copy, so editing the returned list or its entries
        /// leaves this lineup untouched.
        /// </summary>
        public List<LineupPlayer> CopyLineupPlayers()
        {
            return lineupPlayers.ConvertAll((LineupPlayer p) => p.Copy());
        }

        /// <summary>
        /// Gives each player of this lineup what its applied order and combo skills add (batter abilities to
        /// batters, pitcher abilities to pitchers, as the lineup screen counts them), as this lineup type's share.
        /// </summary>
        public void ApplyLineupSkill()
        {
            // Order and combo skills are pooled into one list, and either source list may be null,
            // in which case it is skipped.
            var skills = new List<LineupSkill>();
            if (orderSkills != null) skills.AddRange(orderSkills);
            if (comboSkills != null) skills.AddRange(comboSkills);
            foreach (LineupPlayer lp in lineupPlayers)
            {
                // Slots whose player is not found in CommonData are skipped and keep whatever
                // lineup-skill ability they had before.
                Player player = CommonData.FindPlayer(lp.playerId);
                if (player == null) continue;
                // A fresh PlayerAbility for each player means every call replaces earlier results
                // instead of adding to them.
                var added = new PlayerAbility();
                foreach (LineupSkill skill in skills)
                {
                    // Only applied skills that list this player count. The type filter keeps the
                    // types whose IsBatterAbility equals player.IsBatter, so a batter gets only
                    // batter types and any other player gets only the rest. effectedPlayerIds must
                    // not be null for an applied skill.
                    if (skill.apply && skill.effectedPlayerIds.Contains(player.id))
                        added.Add(skill.effectAbilityTypes.FindAll(type => type.IsBatterAbility() == player.IsBatter), skill.effectAbility);
                }
                // EVENT lineups write the event slot, and every other lineup type writes the main
                // slot.
                if (lineupType == LineupType.EVENT) player.addedAbilityEventLineupSkill = added; else player.addedAbilityMainLineupSkill = added;
            }
        }

        /// <summary>
        /// The team's power becomes the sum of the lineup abilities of this lineup's players.
        /// </summary>
        public void UpdateTeamPower()
        {
            // Takes each player's GetLineupAbility for this lineup's type and sums them with
            // PlayerAbility.Sum. Only the Total is stored, overwriting the previous team power.
            CommonData.team.power = PlayerAbility.Sum(CommonData.FindPlayers(lineupPlayers.ConvertAll(lp => lp.playerId)).ConvertAll(p => p.GetLineupAbility(lineupType))).Total;
        }

        /// <summary>
        /// Puts the slots in batting order (LineupOrder's order).
        /// </summary>
        public void SortByLineupOrder()
        {
            // Enum CompareTo compares the underlying values. List.Sort is not stable, so slots
            // that share an order may end up in any relative order.
            lineupPlayers.Sort((a, b) => a.lineupOrder.CompareTo(b.lineupOrder));
        }
    }
}
