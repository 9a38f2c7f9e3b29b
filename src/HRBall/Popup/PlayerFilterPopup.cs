/*
 * Lets the player edit a player filter through toggle buttons grouped by team, grade, growth type,
 * position and lineup type, plus an exclude-locked switch. Open copies the given filter and
 * records which values may be picked (availableValues) and whether the lineup options apply.
 * OnFirstShow wires every button once, and OnShow redraws all groups from the working copy. Each
 * click changes the copy and redraws the affected buttons. A button's active look comes from
 * availableValues and, for growth types and positions, from the default filter of the filter's
 * type. Only an OK result hands the edited copy back.
 */
using System;
using System.Collections.Generic;
using Valvador;
using Valvador.NGUI;
using Valvador.UI;
using HRBall.DataModel;

namespace HRBall.Popup
{
    public class PlayerFilterPopup : NGUIPopup
    {
        /// <summary>
        /// Working copy changed by the buttons; it becomes the result only on OK, so the caller's
        /// filter is never touched.
        /// </summary>
        private PlayerFilter filter;
        /// <summary>
        /// Optional limits on what can be picked, where null means everything is allowed. Each list
        /// is read through IsFilterValueActive, where an empty list also means no limit.
        /// </summary>
        private PlayerFilter availableValues;
        /// <summary>
        /// Gates the lineup type and exclude-locked buttons; when false, those buttons are drawn
        /// inactive.
        /// </summary>
        private bool lineupFilterEnabled;

        public PopupState<PlayerFilter> Open(PlayerFilterType filterType, PlayerFilter availableValues = null, bool lineupFilterEnabled = false)
        {
            // Builds a new PlayerFilter from the type and passes it to the other overload, which
            // copies it again.
            return Open(new PlayerFilter(filterType), availableValues, lineupFilterEnabled);
        }

        public PopupState<PlayerFilter> Open(PlayerFilter filter, PlayerFilter availableValues = null, bool lineupFilterEnabled = false)
        {
            // Copied so that toggling buttons never changes the caller's instance, even if the
            // popup is cancelled.
            this.filter = filter.Copy();
            this.availableValues = availableValues;
            this.lineupFilterEnabled = lineupFilterEnabled;
            return ShowPopup<PlayerFilter>();
        }

        /// <summary>
        /// Each enum value is copied into a local before its lambda so every handler captures its
        /// own value. In the grade for-loop this is required, because otherwise all closures would
        /// share the loop variable and see its value after the loop.
        /// </summary>
        protected override void OnFirstShow()
        {
            EventDelegate.Set(Find<UIButton>("Guide").onClick, () => UIManager.Instance.Popup<GuidePopup>().Open("PlayerFilter"));
            EventDelegate.Set(Find<UIButton>("Team/Reset").onClick, OnClickResetTeam);
            EventDelegate.Set(Find<UIButton>("Team/Reverse").onClick, OnClickReverseTeam);
            foreach (TeamOrigin team in Enum.GetValues(typeof(TeamOrigin)))
            {
                TeamOrigin curr = team;
                EventDelegate.Set(Find<UIButton>("Team/{0}", curr.GetShortName()).onClick, () => OnClickTeam(curr));
            }
            EventDelegate.Set(Find<UIButton>("Grade/Reset").onClick, OnClickResetGrade);
            EventDelegate.Set(Find<UIButton>("Grade/Reverse").onClick, OnClickReverseGrade);
            // Walks every integer value from NORMAL to ULTIMATE_LEGEND inclusive by incrementing
            // the enum; grades outside that range get no handler.
            for (PlayerGrade grade = PlayerGrade.NORMAL; grade <= PlayerGrade.ULTIMATE_LEGEND; ++grade)
            {
                PlayerGrade curr = grade;
                EventDelegate.Set(Find<UIButton>("Grade/{0}", curr.GetCode()).onClick, () => OnClickGrade(curr));
            }
            EventDelegate.Set(Find<UIButton>("GrowthType/Reset").onClick, OnClickResetGrowthType);
            EventDelegate.Set(Find<UIButton>("GrowthType/Reverse").onClick, OnClickReverseGrowthType);
            foreach (PlayerGrowthType growthType in Enum.GetValues(typeof(PlayerGrowthType)))
            {
                PlayerGrowthType curr = growthType;
                EventDelegate.Set(Find<UIButton>("GrowthType/{0}", curr).onClick, () => OnClickGrowthType(curr));
            }
            EventDelegate.Set(Find<UIButton>("Position/Reset").onClick, OnClickResetPosition);
            EventDelegate.Set(Find<UIButton>("Position/Reverse").onClick, OnClickReversePosition);
            foreach (Position position in Enum.GetValues(typeof(Position)))
            {
                // NULL has no button. Other positions are wired only when a button exists under
                // Position, so a missing one is skipped without error.
                if (position == Position.NULL)
                {
                    continue;
                }
                Position curr = position;
                UIButton button = Find<UIButton>("Position/{0}", curr);
                if (button != null)
                {
                    EventDelegate.Set(button.onClick, () => OnClickPosition(curr));
                }
            }
            foreach (LineupType lineupType in Enum.GetValues(typeof(LineupType)))
            {
                // ALL is not a toggle and has no button here.
                if (lineupType == LineupType.ALL)
                {
                    continue;
                }
                LineupType curr = lineupType;
                EventDelegate.Set(Find<UIButton>("LineupType/{0}", curr).onClick, () => OnClickLineupType(curr));
            }
            EventDelegate.Set(Find<UIButton>("ExcludeLocked").onClick, () => OnClickExcludeLocked());
        }

        /// <summary>
        /// Redraws every group from the working filter each time the popup is shown, since the
        /// handlers from OnFirstShow stay wired between openings.
        /// </summary>
        protected override void OnShow()
        {
            UpdateAllTeamButtons();
            UpdateAllGradeButtons();
            UpdateAllGrowthTypeButtons();
            UpdateAllPositionButtons();
            UpdateAllLineupTypeButtons();
            UpdateExcludeLockedButton();
        }

        /// <summary>
        /// Only OK publishes the working copy; any other result leaves ResultParam as it was.
        /// </summary>
        protected override void OnResult(PopupResults result)
        {
            if (result == PopupResults.OK)
            {
                this.state.ResultParam = this.filter;
            }
            base.OnResult(result);
        }

        /// <summary>
        /// root is joined with a slash unless it is empty, e.g. ("Team", "X") looks up Team/X and
        /// ("", "ExcludeLocked") looks up ExcludeLocked. A missing button is ignored. Labelled
        /// buttons are greyed through the label style, and icon buttons tint their Sprite white or
        /// gray.
        /// </summary>
        private void UpdateButton(string root, string buttonName, bool hasLabel, bool active, bool selected)
        {
            UIButton button = Find<UIButton>(string.IsNullOrEmpty(root) ? buttonName : root + "/" + buttonName);
            if (button != null)
            {
                SpriteStyles.FilterButton(button.IsEnabled(active), active, selected);
                if (hasLabel)
                {
                    LableStyles.ButtonGrayed2(button.gameObject.Find<UILabel>("Label"), !selected, active);
                }
                else
                {
                    button.gameObject.Find<UISprite>("Sprite").color = active ? UnityEngine.Color.white : UnityEngine.Color.gray;
                }
            }
        }

        /// <summary>
        /// An empty availability list means unrestricted, so the result is true. A single entry
        /// gives false even for that entry, because there is nothing to choose between. Otherwise
        /// the value must be listed. E.g. [A,B] gives true for A and false for C, while [A] gives
        /// false for A.
        /// </summary>
        private bool IsFilterValueActive<T>(List<T> list, T value)
        {
            if (list.Count == 0)
            {
                return true;
            }
            return list.Count > 1 && list.Contains(value);
        }

        /// <summary>
        /// Returns every value of enum T in declared order that is not selected and is allowed by
        /// available, where null or empty allows all. E.g. with values {A,B,C}, selected [A] and
        /// available [A,B], the result is [B].
        /// </summary>
        private List<T> ReverseFilter<T>(List<T> selected, List<T> available)
        {
            List<T> changedList = new List<T>();
            foreach (T value in Enum.GetValues(typeof(T)))
            {
                if (!selected.Contains(value))
                {
                    if (available == null || (available.Count == 0 || available.Contains(value)))
                    {
                        changedList.Add(value);
                    }
                }
            }
            return changedList;
        }

        private void UpdateTeamButton(TeamOrigin team)
        {
            // A button is active when there is no limit or IsFilterValueActive accepts it.
            // Selection is tracked separately, so a selected team can still be drawn inactive.
            bool active = availableValues == null || IsFilterValueActive(availableValues.teams, team);
            bool selected = filter.teams.Contains(team);
            UpdateButton("Team", team.GetShortName(), false, active, selected);
        }

        private void UpdateAllTeamButtons()
        {
            foreach (TeamOrigin team in Enum.GetValues(typeof(TeamOrigin)))
            {
                UpdateTeamButton(team);
            }
            // Reset and Reverse are disabled only when exactly one team is available, which is the
            // case where every team button is also inactive.
            bool enabled = availableValues == null || availableValues.teams.Count != 1;
            EnableButton("Team/Reset", enabled);
            EnableButton("Team/Reverse", enabled);
        }

        private void OnClickResetTeam()
        {
            this.filter.ResetTeams();
            UpdateAllTeamButtons();
        }

        private void OnClickReverseTeam()
        {
            // Inverts within two limits: ReverseFilter keeps only teams in the filter type's
            // default list, then a non-empty availableValues list narrows the result further. The
            // list is built before ResetTeams runs, so the reset cannot alter it.
            List<TeamOrigin> changedList = ReverseFilter(filter.teams, filter.type.GetFilter().teams);
            if (availableValues != null && availableValues.teams.Count > 0)
            {
                changedList.RemoveAll(e => !availableValues.teams.Contains(e));
            }
            this.filter.ResetTeams();
            this.filter.teams.AddRange(changedList);
            UpdateAllTeamButtons();
        }

        /// <summary>
        /// Plain toggle with no availability check; only this team's button is redrawn, since the
        /// Reset and Reverse buttons do not depend on the selection.
        /// </summary>
        private void OnClickTeam(TeamOrigin team)
        {
            if (this.filter.teams.Contains(team))
            {
                this.filter.teams.Remove(team);
            }
            else
            {
                this.filter.teams.Add(team);
            }
            UpdateTeamButton(team);
        }

        private void UpdateGradeButton(PlayerGrade grade)
        {
            bool active = availableValues == null || IsFilterValueActive(availableValues.grades, grade);
            bool selected = filter.grades.Contains(grade);
            UpdateButton("Grade", grade.GetCode(), false, active, selected);
        }

        /// <summary>
        /// Sets the button's interactivity and greys its Label to match; used for the Reset and
        /// Reverse buttons of each group.
        /// </summary>
        private void EnableButton(string path, bool isEnabled)
        {
            Find<UIButton>(path).isEnabled = isEnabled;
            LableStyles.ButtonGrayed5(Find<UILabel>(path + "/Label"), isEnabled);
        }

        private void UpdateAllGradeButtons()
        {
            for (PlayerGrade grade = PlayerGrade.NORMAL; grade <= PlayerGrade.ULTIMATE_LEGEND; ++grade)
            {
                UpdateGradeButton(grade);
            }
            bool enabled = availableValues == null || availableValues.grades.Count != 1;
            EnableButton("Grade/Reset", enabled);
            EnableButton("Grade/Reverse", enabled);
        }

        private void OnClickResetGrade()
        {
            this.filter.ResetGrades();
            UpdateAllGradeButtons();
        }

        /// <summary>
        /// Unlike the other groups, grades are inverted over the NORMAL..ULTIMATE_LEGEND range
        /// without consulting the filter type's default list, then narrowed by availableValues if
        /// it lists any.
        /// </summary>
        private void OnClickReverseGrade()
        {
            List<PlayerGrade> changedList = new List<PlayerGrade>();
            for (PlayerGrade grade = PlayerGrade.NORMAL; grade <= PlayerGrade.ULTIMATE_LEGEND; ++grade)
            {
                if (!this.filter.grades.Contains(grade))
                {
                    changedList.Add(grade);
                }
            }
            if (availableValues != null && availableValues.grades.Count > 0)
            {
                changedList.RemoveAll(e => !availableValues.grades.Contains(e));
            }
            this.filter.ResetGrades();
            this.filter.grades.AddRange(changedList);
            UpdateAllGradeButtons();
        }

        private void OnClickGrade(PlayerGrade grade)
        {
            if (this.filter.grades.Contains(grade))
            {
                this.filter.grades.Remove(grade);
            }
            else
            {
                this.filter.grades.Add(grade);
            }
            UpdateGradeButton(grade);
        }

        private void UpdateGrowthTypeButton(PlayerGrowthType growthType)
        {
            bool active = availableValues == null || IsFilterValueActive(availableValues.growthTypes, growthType);
            // Growth types must also be in the filter type's default list to be active.
            active = active && filter.type.GetFilter().growthTypes.Contains(growthType);
            bool selected = filter.growthTypes.Contains(growthType);
            UpdateButton("GrowthType", growthType.ToString(), true, active, selected);
        }

        private void UpdateAllGrowthTypeButtons()
        {
            foreach (PlayerGrowthType growthType in Enum.GetValues(typeof(PlayerGrowthType)))
            {
                UpdateGrowthTypeButton(growthType);
            }
            bool enabled = availableValues == null || availableValues.growthTypes.Count != 1;
            EnableButton("GrowthType/Reset", enabled);
            EnableButton("GrowthType/Reverse", enabled);
        }

        private void OnClickResetGrowthType()
        {
            this.filter.ResetGrowthTypes();
            UpdateAllGrowthTypeButtons();
        }

        private void OnClickReverseGrowthType()
        {
            List<PlayerGrowthType> changedList = ReverseFilter(filter.growthTypes, filter.type.GetFilter().growthTypes);
            if (availableValues != null && availableValues.growthTypes.Count > 0)
            {
                changedList.RemoveAll(e => !availableValues.growthTypes.Contains(e));
            }
            this.filter.ResetGrowthTypes();
            this.filter.growthTypes.AddRange(changedList);
            UpdateAllGrowthTypeButtons();
        }

        private void OnClickGrowthType(PlayerGrowthType growthType)
        {
            if (this.filter.growthTypes.Contains(growthType))
            {
                this.filter.growthTypes.Remove(growthType);
            }
            else if (filter.type.GetFilter().growthTypes.Contains(growthType))
            {
                this.filter.growthTypes.Add(growthType);
            }
            UpdateGrowthTypeButton(growthType);
        }

        private void UpdatePositionButton(Position position)
        {
            bool active = availableValues == null || IsFilterValueActive(availableValues.positions, position);
            // As with growth types, a position must also be allowed by the filter type's default
            // list to be active.
            active = active && filter.type.GetFilter().positions.Contains(position);
            bool selected = filter.positions.Contains(position);
            UpdateButton("Position", position.ToString(), true, active, selected);
        }

        private void UpdateAllPositionButtons()
        {
            foreach (Position position in Enum.GetValues(typeof(Position)))
            {
                if (position == Position.NULL)
                {
                    continue;
                }
                UpdatePositionButton(position);
            }
            bool enabled = availableValues == null || availableValues.positions.Count != 1;
            EnableButton("Position/Reset", enabled);
            EnableButton("Position/Reverse", enabled);
        }

        private void OnClickResetPosition()
        {
            this.filter.ResetPositions();
            UpdateAllPositionButtons();
        }

        private void OnClickReversePosition()
        {
            List<Position> changedList = ReverseFilter(filter.positions, filter.type.GetFilter().positions);
            if (availableValues != null && availableValues.positions.Count > 0)
            {
                changedList.RemoveAll(e => !availableValues.positions.Contains(e));
            }
            // ReverseFilter walks every Position value, so NULL is dropped here to keep it out of
            // the filter.
            changedList.Remove(Position.NULL);
            this.filter.ResetPositions();
            this.filter.positions.AddRange(changedList);
            UpdateAllPositionButtons();
        }

        private void OnClickPosition(Position position)
        {
            if (this.filter.positions.Contains(position))
            {
                this.filter.positions.Remove(position);
            }
            else if (filter.type.GetFilter().positions.Contains(position))
            {
                this.filter.positions.Add(position);
            }
            UpdatePositionButton(position);
        }
        
        private void UpdateLineupTypeButton(LineupType lineupType)
        {
            // Lineup buttons are active only when the popup was opened with lineupFilterEnabled,
            // and then by the usual availability rule.
            bool active = lineupFilterEnabled && (availableValues == null || IsFilterValueActive(availableValues.lineupTypes, lineupType));
            bool selected = filter.lineupTypes.Contains(lineupType);
            UpdateButton("LineupType", lineupType.ToString(), true, active, selected);
        }

        /// <summary>
        /// No Reset or Reverse buttons are updated for lineup types.
        /// </summary>
        private void UpdateAllLineupTypeButtons()
        {
            foreach (LineupType lineupType in Enum.GetValues(typeof(LineupType)))
            {
                if (lineupType == LineupType.ALL)
                {
                    continue;
                }
                UpdateLineupTypeButton(lineupType);
            }
        }

        /// <summary>
        /// Toggles without checking lineupFilterEnabled; only the drawn state reflects that flag.
        /// </summary>
        private void OnClickLineupType(LineupType lineupType)
        {
            if (this.filter.lineupTypes.Contains(lineupType))
            {
                this.filter.lineupTypes.Remove(lineupType);
            }
            else
            {
                this.filter.lineupTypes.Add(lineupType);
            }
            UpdateLineupTypeButton(lineupType);
        }

        private void UpdateExcludeLockedButton()
        {
            // The active state follows lineupFilterEnabled alone, since no availability list
            // exists for this flag.
            bool active = lineupFilterEnabled;
            bool selected = filter.excludeLocked;
            UpdateButton(string.Empty, "ExcludeLocked", true, active, selected);
        }

        private void OnClickExcludeLocked()
        {
            filter.excludeLocked = !filter.excludeLocked;
            UpdateExcludeLockedButton();
        }
    }
}
