/*
 * Keeps an editable lineup on top of Lineup: the slot list, the Player objects placed in it, and
 * the order and combo skills derived from both. Each swap or substitution edits the LineupPlayer
 * slots and then calls Refresh, which drops the ability cache and rebuilds the order, all-order
 * and combo skill lists from CommonData's condition tables through the static CreateOrderSkill and
 * CreateComboSkill. Power queries go through LineupAbilityCache, which is recreated with this
 * builder whenever abilities are cleared, so its answers follow the latest rebuild. CreateLineup
 * turns the current state back into a plain Lineup.
 */
using System.Collections.Generic;
using System;
using HRBall.DataModel;

namespace HRBall.Components
{
    /// <summary>
    /// 라인업 빌더 유틸입니다. 라인업에 대한 조작은 이닛 클래스를 통해서만 해야 합니다.
    /// </summary>
    public class LineupBuilder : Lineup
    {
        public LineupType lineupType;

        /// <summary>
        /// Team passed to every order skill condition when players are matched, so changing it only
        /// takes effect at the next Refresh.
        /// </summary>
        public TeamOrigin preferedTeam;

        /// <summary>
        /// Players currently placed in the slots; order and combo skills, TeamPower and
        /// GetTeamPower are all computed from this list, and slots refer to its entries by
        /// playerId.
        /// </summary>
        public List<Player> players;

        /// <summary>
        /// Stays empty after construction when no list is passed in; Refresh fills it with the same
        /// skills as orderSkills.
        /// </summary>
        public List<LineupSkill> allOrderSkills;

        /// <summary>
        /// Built from this builder; it is replaced rather than cleared, so anything cached before
        /// an edit is discarded with the old instance.
        /// </summary>
        private LineupAbilityCache lineupAbilityCache;

        /// <summary>
        /// 복사생성자
        /// </summary>
        public LineupBuilder(LineupBuilder lineupBuilder)
            : this(lineupBuilder.preferedTeam, lineupBuilder.lineupType, lineupBuilder, lineupBuilder.players, lineupBuilder.allOrderSkills)
        {
        }

        /// <summary>
        /// 이닛클래스로 만들어진 라인업에 대해서만 사용해야 합니다.
        /// </summary>
        public LineupBuilder(TeamOrigin preferedTeam, LineupType lineupType, Lineup lineup, List<Player> players, List<LineupSkill> allOrderSkills)
        {
            this.preferedTeam = preferedTeam;
            this.lineupType = lineupType;

            // The slots are copied, so editing them here does not change the source lineup's
            // slots.
            lineupPlayers = lineup.CopyLineupPlayers();
            teamFacilityAbility = lineup.teamFacilityAbility;
            changable = lineup.changable;
            unchangableMsg = lineup.unchangableMsg;
            unchangableDescription = lineup.unchangableDescription;

            orderSkills = new List<LineupSkill>();
            comboSkills = new List<LineupSkill>();
            this.players = new List<Player>();

            LineupPlayer.FillEmptyLineupPlayers(lineupPlayers);
            // A new list is made, so adding or removing players here leaves the caller's list
            // unchanged.
            this.players.AddRange(players);
            if (lineup.orderSkills != null)
            {
                orderSkills.AddRange(lineup.orderSkills);
            }
            if (lineup.comboSkills != null)
            {
                comboSkills.AddRange(lineup.comboSkills);
            }
            this.allOrderSkills = new List<LineupSkill>();
            lineupAbilityCache = new LineupAbilityCache(this);

            // Without a list, order skills are recomputed from the given players instead of taken
            // from the lineup, but allOrderSkills is left empty; with a list, the lineup's order
            // skills are kept as they are.
            if (allOrderSkills == null)
            {
                orderSkills.Clear();
                foreach (OrderSkillCondition condition in CommonData.gameData.orderSkillConditions)
                {
                    LineupSkill os = CreateOrderSkill(condition, preferedTeam, players);
                    if (os != null)
                    {
                        orderSkills.Add(os);
                    }
                }
            }
            else
            {
                this.allOrderSkills.AddRange(allOrderSkills);
            }
        }

        public int TeamPower
        {
            get
            {
                // Sums each placed player's lineup ability, as read through the cache, and returns
                // the total of that sum.
                return PlayerAbility.Sum(
                            players.ConvertAll<PlayerAbility>(p => GetLineupAbility(p))
                    ).Total;
            }
        }

        public int ComboSkillTeamPower
        {
            get
            {
                int total = 0;
                // Adds up the bonus each combo skill carries; skills that did not apply contribute
                // 0.
                comboSkills.ForEach(l => total += l.addedTeamPower);
                return total;
            }
        }

        public int OrderSkillTeamPower
        {
            get
            {
                int total = 0;
                orderSkills.ForEach(l => total += l.addedTeamPower);
                return total;
            }
        }

        /// <summary>
        /// Returns null when the condition code has no property entry; otherwise it returns a skill
        /// even if too few players match, with apply false and no added power.
        /// </summary>
        public static LineupSkill CreateOrderSkill(OrderSkillCondition condition, TeamOrigin preferedTeam, List<Player> players)
        {
            LineupSkill lineupSkill = new LineupSkill();

            // player fit for condition
            List<Player> matchedPlayers = new List<Player>();
            foreach (Player p in players)
            {
                if (condition.Matches(p, preferedTeam))
                {
                    matchedPlayers.Add(p);
                }
            }

            // create os
            lineupSkill.skillCode = condition.code;
            OrderSkillProperty orderSkillProperty;
            if (CommonData.propertyData.orderSkillPropertyData.TryGetValue(lineupSkill.skillCode, out orderSkillProperty))
            {
                lineupSkill.condition = orderSkillProperty.condition;
                lineupSkill.lineupSkillTarget = orderSkillProperty.lineupSkillTarget;
                lineupSkill.effectAbilityTypes = orderSkillProperty.effectAbilityTypes;
                lineupSkill.effectAbility = orderSkillProperty.effectAbility;
            }
            else
            {
                return null;
            }

            // For single-team conditions only the largest group of matched players from one team
            // counts; the strict comparison means a tie keeps the team that comes first in the
            // enum, and no matches leaves an empty list.
            if (condition.type == ConditionValueType.SINGLE_TEAM)
            {
                List<Player> maxPlayers = new List<Player>();
                foreach (TeamOrigin teamOrigin in Enum.GetValues(typeof(TeamOrigin)))
                {
                    List<Player> teamPlayers = matchedPlayers.FindAll(e => e.PlayerOrigin.teamOrigin == teamOrigin);
                    if(teamPlayers.Count > maxPlayers.Count)
                    {
                        maxPlayers = teamPlayers;
                    }
                }
                matchedPlayers = maxPlayers;
            }

            lineupSkill.effectedPlayerIds = matchedPlayers.ConvertAll<long>(e => e.id);
            lineupSkill.effectedPlayerCount = matchedPlayers.Count;
            // The property's condition value is the minimum number of matched players needed for
            // the skill to apply.
            lineupSkill.apply = lineupSkill.effectedPlayerCount >= lineupSkill.condition;
            // For order skills this count equals the affected count; combo skills count every
            // player who owns the skill instead.
            lineupSkill.hasPlayerInLineup = lineupSkill.effectedPlayerCount;
            lineupSkill.addedTeamPower = 0;
            if (lineupSkill.apply && lineupSkill.effectAbilityTypes != null)
            {
                int batterCount = matchedPlayers.FindAll(p => p.IsBatter).Count;
                int pitcherCount = matchedPlayers.FindAll(p => !p.IsBatter).Count;
                // Bonus equals effectAbility times the number of batter ability types times the
                // matched batters, plus the same for pitcher types and pitchers; with
                // effectAbility 2, three batter types, one pitcher type, four batters and one
                // pitcher, that gives 2*3*4 + 2*1*1 = 26.
                lineupSkill.addedTeamPower += lineupSkill.effectAbility * lineupSkill.effectAbilityTypes.FindAll(a => PlayerAbilityTypeUtils.IsBatterAbility(a)).Count * batterCount;
                lineupSkill.addedTeamPower += lineupSkill.effectAbility * lineupSkill.effectAbilityTypes.FindAll(a => PlayerAbilityTypeUtils.IsPitcherAbility(a)).Count * pitcherCount;
            }
            return lineupSkill;
        }

        /// <summary>
        /// Unlike order skills, a combo skill depends on the slots: a player counts only when their
        /// origin lists the skill and their slot passes the condition.
        /// </summary>
        public static LineupSkill CreateComboSkill(ComboSkillCondition condition, List<Player> players, List<LineupPlayer> lineupPlayers)
        {
            LineupSkill lineupSkill = new LineupSkill();
            int lineupBatterCount = 0, lineupPitcherCount = 0;

            // create cs
            lineupSkill.skillCode = condition.code;
            lineupSkill.effectedPlayerIds = new List<long>();
            ComboSkillProperty comboSkillProperty;
            if (CommonData.propertyData.comboSkillPropertyData.TryGetValue(lineupSkill.skillCode, out comboSkillProperty))
            {
                lineupSkill.condition = comboSkillProperty.condition;
                lineupSkill.lineupSkillTarget = comboSkillProperty.lineupSkillTarget;
                lineupSkill.effectAbilityTypes = comboSkillProperty.effectAbilityTypes;
                lineupSkill.effectAbility = comboSkillProperty.effectAbility;
            }
            else
            {
                return null;
            }

            foreach (Player p in players)
            {
                if (p.PlayerOrigin.comboSkills.Contains(condition.code))
                {
                    // Counts every owner of the skill, even when they have no slot or their slot
                    // fails the condition.
                    lineupSkill.hasPlayerInLineup++;

                    LineupPlayer lp = lineupPlayers.Find(lp2 => lp2.playerId == p.id);
                    // A player with no slot holding their id yields null here and is skipped.
                    if (lp != null && condition.Matches(lp))
                    {
                        lineupSkill.effectedPlayerIds.Add(p.id);
                        if (p.IsBatter)
                        {
                            lineupBatterCount++;
                        }
                        else
                        {
                            lineupPitcherCount++;
                        }
                    }
                }
            }

            lineupSkill.effectedPlayerCount = lineupSkill.effectedPlayerIds.Count;
            lineupSkill.apply = lineupSkill.effectedPlayerCount >= lineupSkill.condition;
            lineupSkill.addedTeamPower = 0;
            if (lineupSkill.apply && lineupSkill.effectAbilityTypes != null)
            {
                // Same bonus formula as order skills, using the batters and pitchers whose slots
                // passed the condition.
                lineupSkill.addedTeamPower += lineupSkill.effectAbility * lineupSkill.effectAbilityTypes.FindAll(a => PlayerAbilityTypeUtils.IsBatterAbility(a)).Count * lineupBatterCount;
                lineupSkill.addedTeamPower += lineupSkill.effectAbility * lineupSkill.effectAbilityTypes.FindAll(a => PlayerAbilityTypeUtils.IsPitcherAbility(a)).Count * lineupPitcherCount;
            }
            return lineupSkill;
        }

        #region PRIVATE METHODS

        private void ClearAbilities()
        {
            lineupAbilityCache = new LineupAbilityCache(this);
        }

        // refresh players
        private void Refresh()
        {
            // The cache is recreated first, so ability and power reads after an edit are not
            // served from values cached before it.
            ClearAbilities();

            orderSkills.Clear();
            allOrderSkills.Clear();
            foreach (OrderSkillCondition condition in CommonData.gameData.orderSkillConditions)
            {
                LineupSkill os = CreateOrderSkill(condition, preferedTeam, players);
                if (os != null)
                {
                    orderSkills.Add(os);
                }
            }
            // After a rebuild allOrderSkills holds exactly the skills in orderSkills.
            allOrderSkills.AddRange(orderSkills);

            comboSkills.Clear();
            // Combo skills are rebuilt after every edit because their conditions read each
            // player's slot.
            foreach (ComboSkillCondition condition in CommonData.gameData.comboSkillConditions)
            {
                LineupSkill cs = CreateComboSkill(condition, players, lineupPlayers);
                if (cs != null)
                {
                    comboSkills.Add(cs);
                }
            }
        }
        #endregion   

        #region PUBLIC METHODS
        public Player GetPlayer(long playerId)
        {
            // Returns null when no placed player has this id, which is how empty or stale slots
            // are recognised.
            return players.Find(p => p.id == playerId);
        }

        // update invalid players
        // prevent from using changed skill or whatever
        public void RefreshPlayers()
        {
            // Each placed player is replaced by the copy CommonData currently returns for the same
            // id; a player it no longer returns is dropped and its slot emptied by setting
            // playerId to 0.
            List<Player> invalidPlayers = new List<Player>();
            foreach (Player oldCopiedPlayer in players)
            {
                Player found = CommonData.FindPlayer(oldCopiedPlayer.id);
                if (found == null)
                {
                    GetLineupPlayer(oldCopiedPlayer.id).playerId = 0;
                }
                else
                {
                    invalidPlayers.Add(found);
                }
            }
            players = invalidPlayers;

            // Only the ability cache is reset; the skill lists are left as they were until the
            // next Refresh.
            ClearAbilities();
        }

        // 수비 불가 포지션으로 배치된 플레이어를 찾아냄
        public List<LineupPlayer> FindInvalidPositionPlayer()
        {
            List<LineupPlayer> invalidPosPlayers = new List<LineupPlayer>();
            foreach (LineupPlayer lp in lineupPlayers)
            {
                Player p = GetPlayer(lp.playerId);
                // Slots whose id matches no placed player are skipped, so empty slots are never
                // reported.
                if (p != null && !LineupPositionUtils.IsFit(lp.lineupPosition, p))
                    invalidPosPlayers.Add(lp);
            }
            return invalidPosPlayers;
        }

        /// <summary>
        /// Exchanging both position and order moves each player into the other's slot while the
        /// playerIds stay on their LineupPlayer objects.
        /// </summary>
        public void SwapLineupPlayer(LineupPlayer lineupPlayer1, LineupPlayer lineupPlayer2)
        {
            LineupPosition p = lineupPlayer1.lineupPosition;
            LineupOrder o = lineupPlayer1.lineupOrder;

            lineupPlayer1.lineupPosition = lineupPlayer2.lineupPosition;
            lineupPlayer2.lineupPosition = p;

            lineupPlayer1.lineupOrder = lineupPlayer2.lineupOrder;
            lineupPlayer2.lineupOrder = o;

            Refresh();
        }

        public void SwapLineupOrder(LineupPlayer lineupPlayer1, LineupPlayer lineupPlayer2)
        {
            LineupOrder o = lineupPlayer1.lineupOrder;
            lineupPlayer1.lineupOrder = lineupPlayer2.lineupOrder;
            lineupPlayer2.lineupOrder = o;
            Refresh();
        }

        public void SwapLineupPosition(LineupPlayer lineupPlayer1, LineupPlayer lineupPlayer2)
        {
            LineupPosition p = lineupPlayer1.lineupPosition;
            lineupPlayer1.lineupPosition = lineupPlayer2.lineupPosition;
            lineupPlayer2.lineupPosition = p;
            Refresh();
        }

        /// <summary>
        /// Puts the inventory player into the given slot; when the slot already holds a player,
        /// that player leaves the list and the new one takes the slot as it is.
        /// </summary>
        public void SubstitutePlayer(LineupPlayer lineupPlayer, Player inventoryPlayer)
        {
            Player oldPlayer = GetPlayer(lineupPlayer.playerId);
            if (oldPlayer == null)
            {
                // An unfit batter going into an empty slot looks for another empty starting batter
                // slot fitting their main position, then their sub position, and takes that slot's
                // position.
                if (inventoryPlayer.IsBatter && !LineupPositionUtils.IsFit(lineupPlayer.lineupPosition, inventoryPlayer))
                {
                    List<LineupPlayer> emptySlotLps = lineupPlayers.FindAll(lp => lp != lineupPlayer && lp.playerId == 0 && LineupOrderUtils.IsBatter(lp.lineupOrder) && LineupOrderUtils.IsStarter(lp.lineupOrder));
                    LineupPlayer dest = emptySlotLps.Find(lp => LineupPositionUtils.IsFit(lp.lineupPosition, inventoryPlayer.PlayerOrigin.mainPosition));
                    if (dest == null)
                    {
                        if (inventoryPlayer.PlayerOrigin.subPosition != null)
                        {
                            dest = emptySlotLps.Find(lp => LineupPositionUtils.IsFit(lp.lineupPosition, inventoryPlayer.PlayerOrigin.subPosition.Value));
                        }
                    }
                    if (dest != null)
                    {
                        LineupPosition linPos = lineupPlayer.lineupPosition;
                        lineupPlayer.lineupPosition = dest.lineupPosition;
                        dest.lineupPosition = linPos;

                        // sort by lineup
                        List<LineupPosition> lpos = emptySlotLps.ConvertAll(lp => lp.lineupPosition);
                        int fsize = lpos.Count;
                        lpos.Sort();
                        for (int k = 0; k < fsize; k++)
                        {
                            emptySlotLps[k].lineupPosition = lpos[k];
                        }
                    }
                }
            }
            else
            {
                players.Remove(oldPlayer);
            }
            // The slot is filled and the player added even when no fitting position was found, so
            // the placement can stay unfit.
            lineupPlayer.playerId = inventoryPlayer.id;
            players.Add(inventoryPlayer);

            Refresh();
        }

        public PlayerAbility GetDefaultAbility(Player player)
        {
            // Reads through the current cache, so results follow the state at the last cache
            // reset.
            return lineupAbilityCache.GetDefaultAbility(player);
        }

        public PlayerAbility GetLineupAbility(Player player)
        {
            return lineupAbilityCache.GetLineupAbility(player);
        }

        public TeamPower GetTeamPower()
        {
            return lineupAbilityCache.GetTeamPower(players);
        }

        /// <summary>
        /// A plain Lineup of this builder's slots and skills, as the server takes it; later edits of
        /// the builder don't reach it.
        /// </summary>
        public Lineup CreateLineup()
        {
            // The slot list and both skill lists are new, but the LineupSkill objects in them are
            // shared with this builder.
            return new Lineup { lineupPlayers = CopyLineupPlayers(), lineupType = lineupType, orderSkills = new List<LineupSkill>(orderSkills), comboSkills = new List<LineupSkill>(comboSkills), teamFacilityAbility = teamFacilityAbility, changable = changable, unchangableMsg = unchangableMsg, unchangableDescription = unchangableDescription };
        }

        public bool EqualsLineup(List<LineupPlayer> lineupPlayers)
        {
            // Only occupied slots of this builder are compared; the given list is compared as
            // passed, without filtering.
            return LineupPlayer.EqualsLineup(
                this.lineupPlayers.FindAll(lp => !(lp.playerId == 0)),
                lineupPlayers);
        }
        #endregion
    }
}
