/*
 * Holds one team's lineup for one lineup type, together with its player list, the full set of
 * order skills and, optionally, a LineupBuilder holding an edited copy. Every public member first
 * checks Replacement, and when it is set the call goes to that other holder, so several holders
 * can share one source of data. Without a replacement, reads prefer the builder's values over the
 * saved lineup, so the UI shows edits for as long as a builder exists. The expected order is
 * Initialize, then SetLineup, then CreateBuilder or ResetBuilder before editing. SetLineup needs
 * Initialize(team, type) first, because building order skills reads team.preferedTeam.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using HRBall.DataModel;
using HRBall.Popup;
using Valvador.UI;

namespace HRBall.Components {
    public class LineupDataHolder : MonoBehaviour {
        private Lineup lineup;
        private LineupType lineupType;
        private LineupBuilder builder;
        private Team team;
        private List<LineupSkill> allOrderSkills = new List<LineupSkill>();
        private List<Player> players = new List<Player>();

        /// <summary>
        /// Ignores any builder and gives the saved lineup, so callers can compare it with Lineup to
        /// see what the edit changed.
        /// </summary>
        public Lineup OriginalLineup { get { return Replacement ? Replacement.OriginalLineup : lineup; } }
        /// <summary>
        /// While a builder exists it is handed out in place of the saved lineup, so readers see the
        /// edited state.
        /// </summary>
        public Lineup Lineup { get { return Replacement ? Replacement.Lineup : (Builder ?? lineup); } }
        public LineupType LineupType { get { return Replacement ? Replacement.LineupType : lineupType; } }
        public List<LineupSkill> AllOrderSkills { get { return Replacement ? Replacement.AllOrderSkills : (Builder != null ? Builder.allOrderSkills : allOrderSkills); } }
        /// <summary>
        /// With no builder this reads lineup.comboSkills directly, so it needs SetLineup to have
        /// been given a non-null lineup first.
        /// </summary>
        public List<LineupSkill> ComboSkills { get { return Replacement ? Replacement.ComboSkills : (Builder != null ? Builder.comboSkills : lineup.comboSkills); } }
        public List<Player> OriginalPlayers { get { return Replacement ? Replacement.OriginalPlayers : players; } }
        public List<Player> Players { get { return Replacement ? Replacement.Players : (Builder != null ? Builder.players : players); } }
        public LineupBuilder Builder { get { return Replacement ? Replacement.Builder : builder; } }

        public LineupDataHolder Replacement { get; private set; }

        /// <summary>
        /// With no builder, the power is the Total of the summed per-player lineup abilities for
        /// LineupType, taken from the saved player list.
        /// </summary>
        public int TeamPower {
            get {
                if (Replacement)
                    return Replacement.TeamPower;
                else if (Builder != null)
                    return Builder.TeamPower;
                else
                    return PlayerAbility.Sum(players.ConvertAll(e => e.GetLineupAbility(LineupType))).Total;
            }
        }

        /// <summary>
        /// True only when a builder exists and its players differ from the saved lineup's
        /// lineupPlayers; always false without a builder.
        /// </summary>
        public bool IsDirty {
            get {
                return Replacement ? Replacement.IsDirty : (Builder != null && !Builder.EqualsLineup(lineup.lineupPlayers));
            }
        }

        /// <summary>
        /// Clears this holder's own data and turns it into a forwarder; only the lineup type is
        /// copied, so later calls reach the replacement's state.
        /// </summary>
        public void Initialize(LineupDataHolder replacement) {
            lineup = null;
            lineupType = replacement.LineupType;
            builder = null;
            team = null;
            allOrderSkills = new List<LineupSkill>();
            players = new List<Player>();
            Replacement = replacement;
        }

        /// <summary>
        /// Detaches from any replacement and drops any earlier builder, so SetLineup must be called
        /// again before the data is usable.
        /// </summary>
        public void Initialize(Team team, LineupType lineupType) {
            lineup = null;
            this.lineupType = lineupType;
            builder = null;
            this.team = team;
            allOrderSkills = new List<LineupSkill>();
            players = new List<Player>();
            Replacement = null;
        }

        /// <summary>
        /// Loads the player list for the current lineup type from CommonData, then does the full
        /// setup.
        /// </summary>
        public void SetLineup(Lineup lineup) {
            if (Replacement) {
                Replacement.SetLineup(lineup);
                return;
            }

            SetLineup(lineup, CommonData.FindPlayers(LineupType));
        }

        public void SetLineup(Lineup lineup, List<Player> players) {
            if (Replacement) {
                Replacement.SetLineup(lineup, players);
                return;
            }

            // The player list is stored by reference and is not copied.
            this.lineup = lineup;
            this.players = players;

            // The existing list is cleared in place rather than replaced, so lists already
            // obtained through AllOrderSkills see the new contents; a null lineup leaves it empty.
            allOrderSkills.Clear();

            if (lineup != null) {
                // One skill is built per order skill condition in game data, in condition order,
                // whatever the lineup itself saved.
                foreach(var condition in CommonData.gameData.orderSkillConditions) {
                    var skill = default(LineupSkill);

                    if (lineup.orderSkills != null)
                        skill = lineup.orderSkills.Find(e => e.skillCode == condition.code);

                    // When the saved lineup has no skill with this code, a default one is built
                    // for the team's preferred team. For example, with three conditions and one
                    // saved match, two skills are created fresh.
                    if(skill == null)
                        skill = LineupBuilder.CreateOrderSkill(condition, team.preferedTeam.Value, players);

                    allOrderSkills.Add(skill);
                }
            }

            // An existing builder is rebuilt from the new data so it stops showing the previous
            // lineup; no builder is made if there was none.
            if (Builder != null)
                CreateBuilder();
        }

        /// <summary>
        /// Always makes a new builder from the saved lineup, so any unsaved edits in the old one
        /// are discarded.
        /// </summary>
        public LineupBuilder CreateBuilder() {
            if (Replacement)
                return Replacement.CreateBuilder();

            builder = new LineupBuilder(team.preferedTeam.Value, LineupType, lineup, players, allOrderSkills);
            return builder;
        }

        public LineupBuilder ResetBuilder() {
            if (Replacement)
                return Replacement.ResetBuilder();

            // Keeps a builder that has no edits and makes a new one only when edits exist or none
            // was made, which also throws those edits away.
            if (IsDirty || builder == null) {
                builder = new LineupBuilder(team.preferedTeam.Value, LineupType, lineup, players, allOrderSkills);
            }

            return builder;
        }

        /// <summary>
        /// On a forwarding holder this does nothing, unlike the other methods, which pass the call
        /// on.
        /// </summary>
        public void RefreshPlayers() {
            if (Replacement)
                return;

            SetPlayers(CommonData.FindPlayers(LineupType));

            if (Builder != null)
                Builder.RefreshPlayers();
        }

        /// <summary>
        /// Replaces only the list; the order skills and any builder are not recomputed from the new
        /// players.
        /// </summary>
        public void SetPlayers(List<Player> players) {
            if (Replacement) {
                Replacement.SetPlayers(players);
                return;
            }

            this.players = players;
        }

        public List<int> FindAllOrderSkills(Player player) {
            if (Replacement)
                return Replacement.FindAllOrderSkills(player);

            return OrderSkillCondition.FindAll(player, team.preferedTeam);
        }

        public void OpenTPDetailPopup() {
            if (Replacement) {
                Replacement.OpenTPDetailPopup();
                return;
            }

            // With edits, the power comes from the builder; without them it is computed from the
            // saved players for this lineup type.
            if (IsDirty)
                UIManager.Instance.Popup<LineupTPDetailPopup>().Open(Builder.GetTeamPower());
            else
                UIManager.Instance.Popup<LineupTPDetailPopup>().Open(new TeamPower(players, LineupType));
        }

        public void OpenStatusPopup() {
            if (Replacement) {
                Replacement.OpenStatusPopup();
                return;
            }

            // Passes the builder's players when a builder exists, so the popup shows the edited
            // lineup.
            UIManager.Instance.Popup<LineupStatusPopup>().Open(Players);
        }

        public void OpenOrderSkillPopup() {
            if (Replacement) {
                Replacement.OpenOrderSkillPopup();
                return;
            }

            UIManager.Instance.Popup<LineupSkillPopup>().OpenOrderSkill(this);
        }

        public void OpenComboSkillPopup() {
            if (Replacement) {
                Replacement.OpenComboSkillPopup();
                return;
            }

            UIManager.Instance.Popup<LineupSkillPopup>().OpenComboSkill(this);
        }

        /// <summary>
        /// Builder values take edits into account; with no builder the player's own value for this
        /// holder's lineup type is used.
        /// </summary>
        public PlayerAbility GetDefaultAbility(Player player) {
            if (Replacement)
                return Replacement.GetDefaultAbility(player);
            else if (Builder != null)
                return Builder.GetDefaultAbility(player);
            else
                return player.GetDefaultAbility(lineupType);
        }

        public PlayerAbility GetLineupAbility(Player player) {
            if (Replacement)
                return Replacement.GetLineupAbility(player);
            else if (Builder != null)
                return Builder.GetLineupAbility(player);
            else
                return player.GetLineupAbility(lineupType);
        }

        /// <summary>
        /// Searches the builder's players when a builder exists, else the saved list; returns null
        /// when there is no match.
        /// </summary>
        public Player FindPlayer(long playerId) {
            return Players.Find(p => p.id == playerId);
        }
    } //LineupDataHolder
} //namespace HRBall.Components
