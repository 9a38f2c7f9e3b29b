/*
 * Tracks one team's in-game lineup: nine batting slots, the current pitcher, and the order in
 * which batters and pitchers entered. The constructor copies the non-null players from a
 * SimpleIngameLineup and fills in missing levels from CommonData. It seats starting batters and
 * the starting pitcher through SubstituteBatter and SubstitutePitcher, the same paths used for
 * later changes. Those methods toggle Playing on the outgoing and incoming IngamePlayer, and that
 * sets Played, which removes a player from Benches and Bullpen for good. Plate appearance results
 * are routed by player id to the matching player's batter or pitcher stat object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Valvador.LitJson;

namespace HRBall.DataModel {
    public class IngameLineup {
        /// <summary>
        /// Indexed by batting order minus one, so order 1 is index 0; GetBatter and
        /// SubstituteBatter both apply that offset, and any order outside 1 to 9 throws.
        /// </summary>
        IngamePlayer[] batters = new IngamePlayer[9];

        List<IngamePlayer> players;

        /// <summary>
        /// Player ids in first-entry order with no duplicates, so a re-entering player keeps the
        /// earlier position; AllPlayedBatters uses this position to break ties.
        /// </summary>
        List<long> playedBatters = new List<long>();

        List<long> playedPitchers = new List<long>();

        public IngamePlayer Pitcher {
            get;
            private set;
        }

        public IngamePlayer[] Batters {
            get {
                return batters;
            }
        }

        /// <summary>
        /// battingOrder is 1-based; an unfilled slot returns null, which SubstituteBatter handles
        /// when seating the first batter in a slot.
        /// </summary>
        public IngamePlayer GetBatter(int battingOrder) {
            return batters[battingOrder - 1];
        }

        public List<IngamePlayer> Benches {
            get {
                // Filters on Played rather than Playing, so a bench player who entered and was
                // later replaced does not come back here.
                return players.FindAll(p => (p.lineupPosition == LineupPosition.BP && !p.Played));
            }
        }

        public List<IngamePlayer> Bullpen {
            get {
                // Any pitcher-type lineup position except SP qualifies, as long as the player has
                // not yet entered the game.
                return players.FindAll(p => (LineupPositionUtils.IsPitcher(p.lineupPosition) && p.lineupPosition != LineupPosition.SP && !p.Played));
            }
        }

        public GameDecision? Decision {
            get;
            set;
        }

        public List<IngamePlayer> AllPlayedBatters {
            get {
                // Groups players by slot, then by entry order within a slot. For example, if id 10
                // started in slot 3 and id 20 replaced him, both have BattingOrder 3, and 10 sorts
                // first because it appears earlier in playedBatters.
                var list = playedBatters.ConvertAll(new Converter<long, IngamePlayer>(FindPlayer));
                list.Sort((x, y) => {
                    var compare = x.BattingOrder.CompareTo(y.BattingOrder);
                    if (compare != 0) {
                        return compare;
                    } else {
                        return playedBatters.FindIndex(p => p == x.playerId).CompareTo(playedBatters.FindIndex(p => p == y.playerId));
                    }
                });
                return list;
            }
        }

        public List<IngamePlayer> AllPlayedPitchers  {
            get {
                return playedPitchers.ConvertAll(new Converter<long, IngamePlayer>(FindPlayer));
            }
        }

        public IngamePlayer WinningPitcher {
            get {
                // Returns the first player whose decision is W, or null if no one has one.
                return players.Find(p => (p.PitcherStat.Decision == PitcherDecision.W && p.PitcherStat.Decision != null));
            }
        }

        public IngamePlayer LosingPitcher {
            get {
                return players.Find(p => (p.PitcherStat.Decision == PitcherDecision.L && p.PitcherStat.Decision != null));
            }
        }

        public IngamePlayer SavePitcher {
            get {
                return players.Find(p => (p.PitcherStat.Decision == PitcherDecision.SV && p.PitcherStat.Decision != null));
            }
        }

        public IngameLineup(SimpleIngameLineup lineup) {
            // Null entries are dropped here; every FindPlayer overload searches only this list.
            players = lineup.players.FindAll(p => (p != null));
            // Enumerate starters.
            foreach (var playerModel in players) {
                // A level of 0 is treated as unset and is copied from the owner's roster when that
                // id exists there; otherwise it stays 0.
                if (playerModel.level == 0) {
                    Player player = CommonData.FindPlayer(playerModel.playerId);
                    if (player != null) {
                        playerModel.level = player.level;
                    }
                }
                LineupOrder order = playerModel.lineupOrder;
                if (LineupOrderUtils.IsBatter(order)) {
                    // Only starters are seated; the other batters stay in players and show up
                    // through Benches.
                    if (LineupOrderUtils.IsStarter(order)) {
                        var substitution = new Substitution();
                        substitution.playerId = playerModel.playerId;
                        substitution.battingOrder = LineupOrderUtils.GetOrder(order);
                        substitution.position = IngamePositionUtils.FromLineupPosition(playerModel.lineupPosition);
                        SubstituteBatter(substitution);
                    }
                } else if (lineup.startingPitcher == order) {
                    var substitution = new Substitution();
                    substitution.playerId = playerModel.playerId;
                    substitution.position = IngamePosition.P;
                    SubstitutePitcher(substitution);
                }
            }
        }

        /// <summary>
        /// Returns null for an unknown id; the stat update methods dereference the result directly,
        /// so every id in a PaResult must belong to this lineup or a NullReferenceException
        /// follows.
        /// </summary>
        public IngamePlayer FindPlayer(long playerId) {
            return players.Find(p => p.playerId == playerId);
        }

        public IngamePlayer FindPlayer(LineupOrder lineupOrder) {
            return players.Find(p => p.lineupOrder == lineupOrder);
        }

        public IngamePlayer FindPlayer(LineupPosition lineupPosition) {
            return players.Find(p => p.lineupPosition == lineupPosition);
        }

        public IngamePlayer FindPlayer(IngamePosition ingamePosition) {
            return players.Find(p => p.Position == ingamePosition);
        }

        public void UpdateOffenseStat(PaResult result) {
            if (result.batting != null) {
                FindPlayer(result.batting.playerId).BatterStat.UpdateBattingStat(result);
            }
            if (result.runnings != null) {
                foreach (var running in result.runnings) {
                    FindPlayer(running.playerId).BatterStat.UpdateRunningStat(running);
                }
            }
        }

        /// <summary>
        /// Fielding credits go to BatterStat even when the fielder is the pitcher.
        /// </summary>
        public void UpdateDefenseStat(PaResult result) {
            if (result.pitching != null) {
                FindPlayer(result.pitching.playerId).PitcherStat.UpdatePitchingStat(result);
            }
            if (result.allowedRuns != null) {
                foreach (var allowedRun in result.allowedRuns) {
                    FindPlayer(allowedRun.playerId).PitcherStat.UpdateAllowedRunStat(allowedRun);
                }
            }
            if (result.fieldings != null) {
                foreach (var fielding in result.fieldings) {
                    FindPlayer(fielding.playerId).BatterStat.UpdateFieldingStat(fielding);
                }
            }
        }

        /// <summary>
        /// Unknown or null ids are ignored here, unlike the stat updates above.
        /// </summary>
        void UpdatePitcherDecision(long? playerId, PitcherDecision decision) {
            if (playerId != null) {
                var player = FindPlayer(playerId.Value);
                if (player != null) {
                    player.PitcherStat.Decision = decision;
                }
            }
        }

        /// <summary>
        /// Decision holds a single value, so the last write wins in the order W, L, SV, BS, HLD; a
        /// pitcher listed in both bs and hld ends up HLD. Entries in npbHld are also recorded as
        /// HLD.
        /// </summary>
        public void UpdatPitcherDecision(PitcherDecisionResult result) {
            UpdatePitcherDecision(result.w, PitcherDecision.W);
            UpdatePitcherDecision(result.l, PitcherDecision.L);
            UpdatePitcherDecision(result.sv, PitcherDecision.SV);
            if (result.bs != null) {
                foreach (var id in result.bs) {
                    UpdatePitcherDecision(id, PitcherDecision.BS);
                }
            }
            if (result.hld != null) {
                foreach (var id in result.hld) {
                    UpdatePitcherDecision(id, PitcherDecision.HLD);
                }
            }
            if (result.npbHld != null) {
                foreach (var id in result.npbHld) {
                    UpdatePitcherDecision(id, PitcherDecision.HLD);
                }
            }
        }

        public IngameSubstitution SubstitutePitcher(Substitution substitution) {
            var s = new IngameSubstitution() {
                substitution = substitution,
                inPlayer = FindPlayer(substitution.playerId),
                outPlayer = Pitcher,
            };
            if (Pitcher != null) {
                // Re-submitting the current pitcher keeps him Playing; any other incoming id sets
                // the old pitcher to false, which also ends his open plate appearance.
                Pitcher.Playing = (substitution.playerId == Pitcher.playerId);
            }
            Pitcher = s.inPlayer;
            // Throws if the id is not in players, because inPlayer is then null.
            Pitcher.Playing = true;
            Pitcher.Position = IngamePosition.P;
            if (!playedPitchers.Contains(substitution.playerId)) {
                playedPitchers.Add(substitution.playerId);
            }
            return s;
        }

        public IngameSubstitution SubstituteBatter(Substitution substitution) {
            var s = new IngameSubstitution() {
                substitution = substitution,
                inPlayer = FindPlayer(substitution.playerId),
                outPlayer = GetBatter(substitution.battingOrder),
            };
            var outPlayer = s.outPlayer;
            if (outPlayer != null) {
                // As with the pitcher, an identical id keeps the current batter on the field,
                // while any replacement marks him as leaving.
                outPlayer.Playing = (substitution.playerId == outPlayer.playerId);
            }
            // The slot is overwritten before the new player's fields are set, so GetBatter below
            // reads back the incoming player.
            batters[substitution.battingOrder - 1] = s.inPlayer;
            var player = GetBatter(substitution.battingOrder);
            player.Playing = true;
            // position must be non-null; the constructor supplies it through FromLineupPosition.
            player.Position = substitution.position.Value;
            player.BattingOrder = substitution.battingOrder;
            if (!playedBatters.Contains(substitution.playerId)) {
                playedBatters.Add(substitution.playerId);
            }
            return s;
        }
    }
}
