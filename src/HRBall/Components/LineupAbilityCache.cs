/*
 * Computes and memoizes per-player abilities for one lineup, and totals them into a team power
 * breakdown. The first time either getter asks for a player id, CalcAbility works out both that
 * player's default and lineup ability and stores them in two dictionaries keyed by id. Later calls
 * for that id return the stored values. Players outside the lineup get base plus level-up only.
 * Lineup players get a position-penalized base, level-up, matching order and combo skill bonuses,
 * and the team facility bonus for their role. Nothing in the class ever clears the dictionaries.
 */
using System;
using System.Collections.Generic;
using HRBall.DataModel;
using System.Linq;


namespace HRBall.Components
{
    public class LineupAbilityCache
    {
        private readonly Lineup lineup;

        public LineupAbilityCache(Lineup lineup)
        {
            this.lineup = lineup;
        }

        /// <summary>
        /// Adds up the bonus of every applied skill that lists this player. For each affected
        /// ability type, lineupSkill.effectAbility is added only when the type matches the player's
        /// role, so a batter gains no pitcher-type stat. A null list yields a fresh PlayerAbility.
        /// </summary>
        private PlayerAbility CalcLineupSkillAbility(List<LineupSkill> lineupSkills, Player player)
        {
            PlayerAbility answer = new PlayerAbility();
            if (lineupSkills != null)
            {
                foreach (var lineupSkill in lineupSkills)
                {
                    if (lineupSkill.apply && lineupSkill.effectedPlayerIds.Contains(player.id))
                    {
                        foreach (var effectAbilityType in lineupSkill.effectAbilityTypes)
                        {
                            if (player.IsBatter == PlayerAbilityTypeUtils.IsBatterAbility(effectAbilityType))
                            {
                                PlayerAbilityTypeUtils.AddValue(effectAbilityType, answer, lineupSkill.effectAbility);
                            }
                        }
                    }
                }
            }

            return answer;
        }

        /// <summary>
        /// CalcAbility always fills both dictionaries together, so an id present in one is present
        /// in the other.
        /// </summary>
        private Dictionary<long, PlayerAbility> defaultAbilities = new Dictionary<long, PlayerAbility>();
        private Dictionary<long, PlayerAbility> lineupAbilities = new Dictionary<long, PlayerAbility>();

        private void CalcAbility(Player player)
        {
            var lineupPlayer = lineup.GetLineupPlayer(player.id);
            if (lineupPlayer == null)
            {
                // Not in the lineup, so no position penalty, skill or facility bonus applies.
                PlayerAbility defaultAbility = player.PlayerOrigin.defaultAbility;
                PlayerAbility addedAbilityLevelUp = player.addedAbilityLevelUp;
                PlayerAbility lineupAbility = PlayerAbility.Sum(defaultAbility, addedAbilityLevelUp);
                defaultAbilities[player.id] = defaultAbility;
                lineupAbilities[player.id] = lineupAbility;
            }
            else
            {
                PositionGrade positionGrade = player.PlayerOrigin.GetPositionGrade(lineupPlayer.lineupPosition);
                // Multiplier for how well the player's grade fits the assigned position. The
                // dictionary indexer throws if the grade is not in the table.
                double penalty = CommonData.propertyData.positionPenaltyData[positionGrade];

                PlayerAbility defaultAbility;
                PlayerAbility addedAbilityLevelUp = player.addedAbilityLevelUp;
                PlayerAbility facilityAbility;

                // At exactly 1.0 the origin's default is used as is. Any other value scales it,
                // e.g. 0.8 turns a stat of 50 into 40.
                if (penalty == 1.0)
                {
                    defaultAbility = player.PlayerOrigin.defaultAbility;
                }
                else
                {
                    defaultAbility = player.PlayerOrigin.defaultAbility.Copy().MultiplyBy((float)penalty);
                }

                // Order and combo skills stack, so one player can gain from both lists.
                PlayerAbility skillAbility = PlayerAbility.Sum( CalcLineupSkillAbility(lineup.orderSkills, player), CalcLineupSkillAbility(lineup.comboSkills, player));


                // Batters take the facility's batter bonus and everyone else its pitcher bonus,
                // matching the role split in CalcLineupSkillAbility.
                if (player.IsBatter)
                {
                    facilityAbility = lineup.teamFacilityAbility.BatterAbility;
                }
                else
                {
                    facilityAbility = lineup.teamFacilityAbility.PitcherAbility;
                }

                PlayerAbility lineupAbility = PlayerAbility.Sum(defaultAbility, addedAbilityLevelUp, skillAbility, facilityAbility);

                // The stored default is the position-penalized base, not the raw origin value.
                defaultAbilities[player.id] = defaultAbility;
                lineupAbilities[player.id] = lineupAbility;
            }
        }

        public PlayerAbility GetDefaultAbility(Player player)
        {
            PlayerAbility answer;
            if (defaultAbilities.TryGetValue(player.id, out answer))
            {
                return answer;
            }

            // On a miss both entries are computed, so the lookup below finds the id.
            CalcAbility(player);
            return defaultAbilities[player.id];
        }

        public PlayerAbility GetLineupAbility(Player player)
        {
            PlayerAbility answer;
            if (lineupAbilities.TryGetValue(player.id, out answer))
            {
                return answer;
            }

            CalcAbility(player);
            return lineupAbilities[player.id];
        }

        /// <summary>
        /// Walks the lineup entries and skips any whose id has no match in players. The facility
        /// total is added once per matched player, e.g. five batters add five times the batter
        /// facility total.
        /// </summary>
        public TeamPower GetTeamPower(List<Player> players)
        {
            TeamPower teamPower = new TeamPower();
            var battterFacilityAbility = lineup.teamFacilityAbility.BatterAbility.Total;
            var pitcherFacilityAbility = lineup.teamFacilityAbility.PitcherAbility.Total;
            foreach (var lineupPlayer in lineup.lineupPlayers)
            {
                Player player = players.Find(p => p.id == lineupPlayer.playerId);
                if (player == null) continue;

                // Recomputed here to give the skill share alone for the breakdown; the cached
                // lineup ability already includes it.
                var skillTeamPower = PlayerAbility.Sum(CalcLineupSkillAbility(lineup.orderSkills, player), CalcLineupSkillAbility(lineup.comboSkills, player));

                if (player.IsBatter)
                {
                    teamPower.addedBatterTeamPowerByLevelUp += player.addedAbilityLevelUp.Total;
                    teamPower.addedBatterTeamPowerByLineupSkill += skillTeamPower.Total;
                    teamPower.addedBatterTeamPowerByTeamFacility += battterFacilityAbility;
                    teamPower.batterTeamPower += GetLineupAbility(player).Total;
                }
                else
                {
                    teamPower.addedPitcherTeamPowerByLevelUp += player.addedAbilityLevelUp.Total;
                    teamPower.addedPitcherTeamPowerByLineupSkill += skillTeamPower.Total;
                    teamPower.addedPitcherTeamPowerByTeamFacility += pitcherFacilityAbility;
                    teamPower.pitcherTeamPower += GetLineupAbility(player).Total;
                }
            }
            // The added figures leave out the base ability, while teamPower sums full lineup
            // abilities, which include it.
            teamPower.addedBatterTeamPower = teamPower.addedBatterTeamPowerByLevelUp + teamPower.addedBatterTeamPowerByLineupSkill + teamPower.addedBatterTeamPowerByTeamFacility;
            teamPower.addedPitcherTeamPower = teamPower.addedPitcherTeamPowerByLevelUp + teamPower.addedPitcherTeamPowerByLineupSkill + teamPower.addedPitcherTeamPowerByTeamFacility;
            teamPower.addedTeamPower = teamPower.addedBatterTeamPower + teamPower.addedPitcherTeamPower;
            teamPower.teamPower = teamPower.batterTeamPower + teamPower.pitcherTeamPower;
            return teamPower;
        }
    }
}
