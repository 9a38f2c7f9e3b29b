/*
 * Renders a player's skill panel with five child views (Ability, ComboSkill, OrderSkill,
 * MainSkill, SubSkill), and only the view matching the selected group is active. When a Player
 * arrives through OnDataChange, every view is filled. Ability values and combo/order skill
 * effectiveness come from LineupBuilder if it is set, otherwise from a LineupDataHolder found
 * among the parents, otherwise from the player's own stored values. Combo and order skills are
 * paged six per cell set; the current pages live in fields and are moved by the Left/Right buttons
 * wired in Awake, which re-read the Player from the DataHolder on this object. A
 * PlayerSkillGroupButton can drive the group choice through its OnChange event.
 */
using HRBall.DataModel;
using Valvador.Data;
using Valvador.NGUI;
using Valvador.UI;

namespace HRBall.Components
{
    using System.Collections.Generic;
    using UnityEngine;

    public class PlayerSkillRenderer : DataRenderer
    {
        /// <summary>
        /// Cells per combo/order skill page; the layout needs child cells named 1 through this
        /// number under each of those views.
        /// </summary>
        private const int skillsPerPage = 6;

        /// <summary>
        /// Assigned in the inspector and subscribed in Awake; replacing it through SkillGroupButton
        /// moves the subscription to the new button.
        /// </summary>
        [SerializeField]
        private PlayerSkillGroupButton skillGroupButton;
        private PlayerSkillGroup skillGroup;

        private LineupDataHolder lineupDataHolder;

        /// <summary>
        /// Zero-based page last drawn for each paged list; the Prev/Next handlers step from these
        /// values.
        /// </summary>
        private int comboSkillPage;
        private int orderSkillPage;

        /// <summary>
        /// When set, it takes priority over the parent LineupDataHolder for ability values and
        /// skill effectiveness.
        /// </summary>
        public LineupBuilder LineupBuilder { get; set; }

        public PlayerSkillGroup SkillGroup
        {
            get { return this.skillGroup; }
            // Acts only on a real change. Switching to combo or order skills sends that list back
            // to page 0 if it was on another page, using the Player held by this object's
            // DataHolder. The five views are then toggled so that only the chosen one stays
            // active.
            set
            {
                if (this.skillGroup != value)
                {
                    this.skillGroup = value;
                    switch (this.skillGroup)
                    {
                        case PlayerSkillGroup.ComboSkill:
                            // For example, leaving combo skills on page 2 and coming back shows
                            // page 0 again.
                            if (this.comboSkillPage != 0)
                            {
                                UpdateComboSkill(GetComponent<DataHolder>().Data as Player, 0);
                            }
                            break;
                        case PlayerSkillGroup.OrderSkill:
                            if (this.orderSkillPage != 0)
                            {
                                UpdateOrderSkill(GetComponent<DataHolder>().Data as Player, 0);
                            }
                            break;
                    }
                    Find("Ability").SetActive(this.skillGroup == PlayerSkillGroup.Ability);
                    Find("ComboSkill").SetActive(this.skillGroup == PlayerSkillGroup.ComboSkill);
                    Find("OrderSkill").SetActive(this.skillGroup == PlayerSkillGroup.OrderSkill);
                    Find("MainSkill").SetActive(this.skillGroup == PlayerSkillGroup.MainSkill);
                    Find("SubSkill").SetActive(this.skillGroup == PlayerSkillGroup.SubSkill);
                }
            }
        }

        public PlayerSkillGroupButton SkillGroupButton
        {
            get { return this.skillGroupButton; }
            // Unhooks the old button before hooking the new one, so only one button's OnChange is
            // ever listened to. The renderer then adopts the new button's current group.
            set
            {
                if (this.skillGroupButton != value)
                {
                    if (this.skillGroupButton != null)
                    {
                        this.skillGroupButton.OnChange -= this.OnChangeSkillType;
                    }
                    this.skillGroupButton = value;
                    if (this.skillGroupButton != null)
                    {
                        this.skillGroupButton.OnChange += this.OnChangeSkillType;
                    }
                    if (this.skillGroupButton != null)
                    {
                        this.SkillGroup = this.skillGroupButton.SkillGroup;
                    }
                }
            }
        }

        /// <summary>
        /// Set on the first search even if nothing is found, so the parent search runs at most once
        /// for the life of this component.
        /// </summary>
        bool lineupDataFinded;

        private void FindLineupData()
        {
            if (!lineupDataFinded)
            {
                lineupDataFinded = true;
                this.lineupDataHolder = UIUtils.FindInParents<LineupDataHolder>(gameObject);
            }
        }

        /// <summary>
        /// Values that are not a Player, including null, leave every view as it was. The parent
        /// holder is looked up first because each update below reads lineupDataHolder. Both paged
        /// lists restart at page 0.
        /// </summary>
        internal override void OnDataChange(object value)
        {
            Player player = value as Player;
            if (player != null)
            {
                this.FindLineupData();
                UpdateAbility(player);
                UpdateComboSkill(player, 0);
                UpdateOrderSkill(player, 0);
                UpdateMainSkill(player);
                UpdateSubSkill(player);
            }
        }

        /// <summary>
        /// Removes the handler so the button keeps no callback into this destroyed renderer.
        /// </summary>
        protected override void OnDestoryDataRenderer()
        {
            if (this.skillGroupButton != null)
            {
                this.skillGroupButton.OnChange -= this.OnChangeSkillType;
            }
        }

        /// <summary>
        /// The serialized button is subscribed here because an inspector assignment does not pass
        /// through the SkillGroupButton setter.
        /// </summary>
        void Awake()
        {
            if (this.skillGroupButton != null)
            {
                this.skillGroupButton.OnChange += this.OnChangeSkillType;
            }
            EventDelegate.Add(Find<UIButton>("ComboSkill/Left").onClick, PrevComboSkillPage);
            EventDelegate.Add(Find<UIButton>("ComboSkill/Right").onClick, NextComboSkillPage);
            EventDelegate.Add(Find<UIButton>("OrderSkill/Left").onClick, PrevOrderSkillPage);
            EventDelegate.Add(Find<UIButton>("OrderSkill/Right").onClick, NextOrderSkillPage);

            // Each grid item created for main or sub skills gets an 80-unit icon; the sub skill
            // frame and collider then become 94 units, since SetIconSize adds 14.
            Find<DataGridPanel>("MainSkill").OnCreateItem = delegate(GameObject go)
            {
                go.GetComponent<MainSkillRenderer>().SetIconSize(80);
            };
            Find<DataGridPanel>("SubSkill").OnCreateItem = delegate(GameObject go)
            {
                go.GetComponent<SubSkillRenerer>().SetIconSize(80);
            };
        }

        private void OnChangeSkillType(PlayerSkillGroup skillType)
        {
            this.SkillGroup = skillType;
        }

        /// <summary>
        /// Fills ability rows 1 to 5 with the first five ability types for the player's main
        /// position. Each row shows the lineup value and a "(+n)" increment against the default
        /// value. For example, default 50 and lineup 56 shows "56" with "(+6)". If the lineup value
        /// is not above the default, the increment object is hidden even though its text is still
        /// written.
        /// </summary>
        private void UpdateAbility(Player player)
        {
            GameObject abilityObject = Find("Ability");

            // This array must hold at least five entries, or the loop below fails on its index.
            PlayerAbilityType[] allTypes = PlayerAbilityTypeUtils.AllAbilities(player.PlayerOrigin.mainPosition);

            // Without an explicit builder, the parent holder's builder is used, so the three-way
            // choice below depends on which of the two objects exist.
            var builder = LineupBuilder;
            if (builder == null && lineupDataHolder != null)
            {
                builder = lineupDataHolder.Builder;
            }

            for (var loop = 1; loop <= 5; loop++)
            {
                PlayerAbilityType abilityType = allTypes[loop - 1];

                int originalValue, incrementalValue;

                if (builder != null)
                {
                    // 从阵容页跳转过来，但是尚未保存球员能力，需要根据builder现有配置来计算
                    originalValue = PlayerAbilityTypeUtils.GetValue(abilityType, builder.GetDefaultAbility(player));
                    incrementalValue = PlayerAbilityTypeUtils.GetValue(abilityType, builder.GetLineupAbility(player));
                }
                else if (lineupDataHolder == null)
                {
                    // 对方的球队
                    originalValue = PlayerAbilityTypeUtils.GetValue(abilityType, player.PlayerOrigin.defaultAbility);
                    incrementalValue = PlayerAbilityTypeUtils.GetValue(abilityType, player.currentAbility);
                }
                else
                {
                    // 自己球队
                    originalValue = PlayerAbilityTypeUtils.GetValue(abilityType, lineupDataHolder.GetDefaultAbility(player));
                    incrementalValue = PlayerAbilityTypeUtils.GetValue(abilityType, lineupDataHolder.GetLineupAbility(player));
                }

                SpriteStyles.TableCell(UIUtils.Find<UISprite>(abilityObject, "{0}", loop), player.IsBatter, false);
                SpriteStyles.TableCell2(UIUtils.Find<UISprite>(abilityObject, "{0}/Sprite", loop), player.IsBatter);

                UIUtils.Find<UILabel>(abilityObject, "{0}/Label", loop).text = I18nUtils.ToLocalizedString(abilityType);
                UIUtils.Find<UILabel>(abilityObject, "{0}/Value", loop).text = incrementalValue.ToString();

                // Visibility and text are set on the same "Increment" child; the text is written
                // even while the child is hidden.
                UIUtils.Find(abilityObject, "{0}/Increment", loop).SetActive(incrementalValue > originalValue);
                UIUtils.Find<UILabel>(abilityObject, "{0}/Increment", loop).text = string.Format("(+{0})", incrementalValue - originalValue);
            }
        }

        /// <summary>
        /// Draws one page of the player's combo skills. pageMax is a ceiling division: 13 skills
        /// give (13 + 5) / 6 = 3 pages, and page 2 fills cell 1 with index 12 and hides cells 2 to
        /// 6. With no skills, pageMax is 0, both arrows are hidden and every cell is hidden.
        /// </summary>
        private void UpdateComboSkill(Player player, int page)
        {
            GameObject go = Find("ComboSkill");

            var comboSkills = player.PlayerOrigin.comboSkills ?? new List<int>();
            // A null skill list is treated as empty.
            int pageMax = (comboSkills.Count + skillsPerPage - 1) / skillsPerPage;

            // With no builder and no holder this stays null, and every skill is then drawn as
            // effective.
            List<LineupSkill> allComboSkills = null;
            if (LineupBuilder != null)
            {
                allComboSkills = LineupBuilder.comboSkills;
            }
            else if (lineupDataHolder != null)
            {
                allComboSkills = lineupDataHolder.ComboSkills;
            }

            // Left appears only after page 0, and Right appears only when another page follows the
            // current one.
            this.comboSkillPage = page;
            UIUtils.Find(go, "Left").SetActive(page > 0);
            UIUtils.Find(go, "Right").SetActive(pageMax > page + 1);

            for (var loop = 1; loop <= skillsPerPage; loop++)
            {
                int index = page * skillsPerPage + loop - 1;

                if (comboSkills.Count > index)
                {
                    var skillCode = comboSkills[index];

                    string skillName = I18nUtils.GetComboSkillName(skillCode);

                    LineupSkill lineupSkill = null;
                    bool effective = true;
                    if (allComboSkills != null)
                    {
                        // A skill counts as effective only if the lineup has an entry for its
                        // code, that entry is applied and it lists this player's id.
                        lineupSkill = allComboSkills.Find(e => e.skillCode == skillCode);
                        effective = lineupSkill != null && lineupSkill.apply && lineupSkill.effectedPlayerIds.Contains(player.id);
                    }

                    // The label is taken from whichever child (Active or Inactive) matches the
                    // effectiveness, and that child is the one made visible below.
                    var label = UIUtils.Find<UILabel>(go, effective ? "{0}/Active" : "{0}/Inactive", loop);

                    UIUtils.Find(go, "{0}/Active", loop).SetActive(effective);
                    UIUtils.Find(go, "{0}/Inactive", loop).SetActive(!effective);
                    UIUtils.Find(go, "{0}", loop).SetActive(true);

                    SpriteStyles.TableCell3(UIUtils.Find<UISprite>(go, "{0}", loop), player.IsBatter, effective);
                    if (!effective)
                    {
                        LableStyles.SkillInactive(label, player.IsBatter);
                    }

                    // With a lineup entry, the text reads "Name(count/condition)".
                    if (lineupSkill != null)
                    {
                        NGUIUtils.Text(label, "{0}({1}/{2})", skillName, lineupSkill.effectedPlayerCount, lineupSkill.condition);
                    }
                    else if (lineupDataHolder != null)
                    {
                        // In a lineup context with no entry, the count is 0 and the condition
                        // comes from the combo skill property table, or 0 if the code is not
                        // found. Outside any lineup context, only the name is shown.
                        var lineupCondition = 0;
                        // 没有lineupSkill则为无效的技能
                        ComboSkillProperty comboSkillProperty;
                        if (CommonData.propertyData.comboSkillPropertyData.TryGetValue(skillCode, out comboSkillProperty))
                        {
                            lineupCondition = comboSkillProperty.condition;
                        }

                        NGUIUtils.Text(label, "{0}({1}/{2})", skillName, 0, lineupCondition);
                    }
                    else
                    {
                        NGUIUtils.Text(label, "{0}", skillName);
                    }
                }
                else
                {
                    UIUtils.Find(go, "{0}", loop).SetActive(false);
                }
            }
        }

        /// <summary>
        /// Works like UpdateComboSkill, with two differences. The skill list comes from the parent
        /// holder, or else from OrderSkillCondition against the team in CommonData. A skill with no
        /// lineup entry shows only its name.
        /// </summary>
        private void UpdateOrderSkill(Player player, int page)
        {
            GameObject go = Find("OrderSkill");

            // Unlike the combo list, there is no null fallback here, so both sources must return a
            // list.
            List<int> orderSkills;
            if (lineupDataHolder != null)
            {
                orderSkills = lineupDataHolder.FindAllOrderSkills(player);
            }
            else
            {
                orderSkills = OrderSkillCondition.FindAll(player, CommonData.team.preferedTeam);
            }

            int pageMax = (orderSkills.Count + skillsPerPage - 1) / skillsPerPage;

            List<LineupSkill> allOrderSkills = null;
            if (LineupBuilder != null)
            {
                allOrderSkills = LineupBuilder.allOrderSkills;
            }
            else if (lineupDataHolder != null)
            {
                allOrderSkills = lineupDataHolder.AllOrderSkills;
            }

            this.orderSkillPage = page;
            UIUtils.Find(go, "Left").SetActive(page > 0);
            UIUtils.Find(go, "Right").SetActive(pageMax > page + 1);

            for (var loop = 1; loop <= skillsPerPage; loop++)
            {
                int index = page * skillsPerPage + loop - 1;

                if (orderSkills.Count > index)
                {
                    var skillCode = orderSkills[index];

                    string skillName = I18nUtils.GetOrderSkillName(skillCode);

                    LineupSkill lineupSkill = null;
                    bool effective = true;
                    if (allOrderSkills != null)
                    {
                        lineupSkill = allOrderSkills.Find(e => e.skillCode == skillCode);
                        effective = lineupSkill != null && lineupSkill.apply && lineupSkill.effectedPlayerIds.Contains(player.id);
                    }

                    var label = UIUtils.Find<UILabel>(go, effective ? "{0}/Active" : "{0}/Inactive", loop);

                    UIUtils.Find(go, "{0}/Active", loop).SetActive(effective);
                    UIUtils.Find(go, "{0}/Inactive", loop).SetActive(!effective);
                    UIUtils.Find(go, "{0}", loop).SetActive(true);

                    SpriteStyles.TableCell3(UIUtils.Find<UISprite>(go, "{0}", loop), player.IsBatter, effective);
                    if (!effective)
                    {
                        LableStyles.SkillInactive(label, player.IsBatter);
                    }

                    if (lineupSkill != null)
                    {
                        NGUIUtils.Text(label, "{0}({1}/{2})", skillName, lineupSkill.effectedPlayerCount, lineupSkill.condition);
                    }
                    else
                    {
                        NGUIUtils.Text(label, "{0}", skillName);
                    }
                }
                else
                {
                    UIUtils.Find(go, "{0}", loop).SetActive(false);
                }
            }
        }

        /// <summary>
        /// Hands the player's main skills to the MainSkill grid's DataHolder, which renders them.
        /// </summary>
        private void UpdateMainSkill(Player player)
        {
            Find<DataHolder>("MainSkill").Data = player.mainSkills;
        }

        /// <summary>
        /// Builds one entry per sub skill slot allowed by the player's grade, null for empty slots,
        /// so SubSkillRenerer draws empty frames for them. For example, 3 slots and one skill in
        /// slot 2 give [null, skill, null].
        /// </summary>
        private void UpdateSubSkill(Player player)
        {
            var slots = new List<SubSkill>();
            // The slot count is read again on each pass of the loop.
            for (var loop = 0; loop < player.PlayerOrigin.grade.GetSubSkillSlot(); loop++)
            {
                slots.Add(null);
            }

            if (player.subSkillTypes != null)
            {
                foreach (var skill in player.subSkillTypes)
                {
                    // Slots are 1-based; a slot of 0 or above the grade's slot count throws.
                    slots[skill.slot - 1] = skill;
                }
            }

            Find<DataHolder>("SubSkill").Data = slots;
        }

        /// <summary>
        /// The page handlers do not clamp. They rely on the arrows being hidden when no earlier or
        /// later page exists.
        /// </summary>
        private void NextComboSkillPage()
        {
            UpdateComboSkill(GetComponent<DataHolder>().Data as Player, this.comboSkillPage + 1);
        }

        private void PrevComboSkillPage()
        {
            UpdateComboSkill(GetComponent<DataHolder>().Data as Player, this.comboSkillPage - 1);
        }

        private void NextOrderSkillPage()
        {
            UpdateOrderSkill(GetComponent<DataHolder>().Data as Player, this.orderSkillPage + 1);
        }

        private void PrevOrderSkillPage()
        {
            UpdateOrderSkill(GetComponent<DataHolder>().Data as Player, this.orderSkillPage - 1);
        }
    }
}
