/*
 * Turns game enums, player positions, ability lists and skill ids into display text. Most enum
 * values go through LocalizationAttribute, directly or with an "{0}_abbr" key format for short
 * names, while team origins use an "OriginalTeam." key prefix with Localization.Get. Skill, event
 * card and manager message lookups read the dictionaries in CommonData.gameData. A missing id
 * yields the id text, an empty string or null, depending on the method, except in the icon
 * getters, which index directly and throw.
 */
using System;
using System.Linq;
using UnityEngine;
using System.Collections.Generic;
using HRBall.DataModel;
using Valvador;
using Valvador.Data;
using Valvador.UI;
using Valvador.LitJson;

public static class I18nUtils
{
    public static string GetLocalizedString<T>(T enumValue)
    {
        return LocalizationAttribute.GetLocalizedString(enumValue);
    }

    public static string ToLocalizedString(this TeamOrigin originalTeam)
    {
        return Localization.Get("OriginalTeam." + originalTeam);
    }

    public static string ToLocalizedString(this Position position, bool shortName = false)
    {
        if (shortName)
        {
            // The "{0}_abbr" format picks the abbreviated key; the Position overload passes the
            // type argument explicitly, while the others infer it.
            return LocalizationAttribute.GetLocalizedString<Position>(position, "{0}_abbr");
        }

        return GetLocalizedString(position);
    }

    public static string ToLocalizedString(this LineupPosition position, bool shortName = false)
    {
        if (shortName)
        {
            return LocalizationAttribute.GetLocalizedString(position, "{0}_abbr");
        }

        return GetLocalizedString(position);
    }

    public static string ToLocalizedString(this IngamePosition position, bool shortName = false)
    {
        if (shortName)
        {
            return LocalizationAttribute.GetLocalizedString(position, "{0}_abbr");
        }

        return GetLocalizedString(position);
    }

    public static string ToLocalizedString(this PaResultText text)
    {
        return GetLocalizedString(text);
    }

    public static string ToLocalizedString(this PlayerAbilityType ability)
    {
        return GetLocalizedString(ability);
    }

    public static string ToLocalizedString(this PlayerGrowthType growthType)
    {
        return GetLocalizedString(growthType);
    }

    public static string ToLocalizedString(this Runners runners)
    {
        return GetLocalizedString(runners);
    }

    public static string ToLocalizedString(this OffensiveTaticsRubric rubric)
    {
        return GetLocalizedString(rubric);
    }

    public static string GetPositionText(PlayerOrigin playerOrigin)
    {
        // With a sub-position, both abbreviated names are joined by a slash, like "main/sub";
        // without one, the full main-position name is used.
        if (playerOrigin.subPosition != null)
        {
            return playerOrigin.mainPosition.ToLocalizedString(true) + "/" +
                   playerOrigin.subPosition.Value.ToLocalizedString(true);
        }
        else
        {
            return playerOrigin.mainPosition.ToLocalizedString(false);
        }
    }

    public static string GetPositionText(Player player)
    {
        return GetPositionText(player.PlayerOrigin);
    }

    public static string GetAbilityNamesText(this LineupSkill lineupSkill)
    {
        return GetAbilityNamesText(lineupSkill.effectAbilityTypes, lineupSkill.lineupSkillTarget);
    }

    public static string GetAbilityNamesText(List<PlayerAbilityType> abilityNames, LineupSkillTarget target = LineupSkillTarget.COMMON)
    {
        // BATTER and PITCHER first drop abilities outside their group; FindAll returns a new list,
        // so the caller's list is untouched. The "all" label is used when the target's whole
        // ability set is present. For example, a BATTER list with every batter ability plus one
        // pitcher ability loses the pitcher entry and yields the common_ability_all text. The
        // default target filters nothing and needs both full sets.
        bool isAll = false;
        switch (target)
        {
            case LineupSkillTarget.BATTER:
                abilityNames = abilityNames.FindAll(e => e.IsBatterAbility());
                isAll = Array.TrueForAll(PlayerAbilityTypeUtils.BatterAbilities, e => abilityNames.Contains(e));
                break;
            case LineupSkillTarget.PITCHER:
                abilityNames = abilityNames.FindAll(e => e.IsPitcherAbility());
                isAll = Array.TrueForAll(PlayerAbilityTypeUtils.PitcherAbilities, e => abilityNames.Contains(e));
                break;
            default:
                isAll = Array.TrueForAll(PlayerAbilityTypeUtils.BatterAbilities, e => abilityNames.Contains(e)) &&
                    Array.TrueForAll(PlayerAbilityTypeUtils.PitcherAbilities, e => abilityNames.Contains(e));
                break;
        }

        if (isAll)
        {
            return Localization.Get("common_ability_all");
        }

        // Names are joined with a bare comma and no space.
        return string.Join(",", abilityNames.ConvertAll(e => e.ToLocalizedString()).ToArray());
    }

    public static string GetAbilityNameFromTeamFacilityType(TeamFacilityType type)
    {
        var abilityType = type.GetPlayerAbilityType();
        // Null when the facility type maps to no ability.
        return abilityType == null ? null : abilityType.Value.ToLocalizedString();
    }

    public static string GetAbilityNameFromGrowthType(PlayerGrowthType type)
    {
        return type.GetPlayerAbilityType().ToLocalizedString();
    }

    #region Skill

    static string GetSkillName(Dictionary<int, SkillData> dict, int id)
    {
        SkillData skill;
        if (dict.TryGetValue(id, out skill))
        {
            return skill.skillName;
        }
        else
        {
            // A missing skill shows its numeric id, so gaps in the data stay visible instead of
            // failing.
            return id.ToString();
        }
    }

    static string GetSkillDescription(Dictionary<int, SkillData> dict, int id)
    {
        SkillData skill;
        if (dict.TryGetValue(id, out skill))
        {
            // Turns literal backslash-n sequences in the data into real line breaks.
            return skill.description.Replace("\\n", "\n");
        }
        else
        {
            return string.Empty;
        }
    }

    public static string GetComboSkillName(int id)
    {
        return GetSkillName(CommonData.gameData.comboSkillData, id);
    }

    public static string GetOrderSkillName(int id)
    {
        return GetSkillName(CommonData.gameData.orderSkillData, id);
    }

    public static string GetMainSkillName(int id)
    {
        return GetSkillName(CommonData.gameData.mainSkillData, id);
    }

    public static string GetSubSkillName(int id)
    {
        return GetSkillName(CommonData.gameData.subSkillData, id);
    }

    public static string GetMainSkillIconName(int id)
    {
        // Direct indexing throws KeyNotFoundException for an unknown id, unlike the name and
        // description lookups.
        return CommonData.gameData.mainSkillData[id].skillIcon;
    }

    public static string GetSubSkillIconName(int id)
    {
        return CommonData.gameData.subSkillData[id].skillIcon;
    }

    public static string GetComboSkillDesc(int id)
    {
        return GetSkillDescription(CommonData.gameData.comboSkillData, id);
    }

    public static string GetOrderSkillDesc(int id)
    {
        return GetSkillDescription(CommonData.gameData.orderSkillData, id);
    }

    public static string GetMainSkillDesc(int id)
    {
        return GetSkillDescription(CommonData.gameData.mainSkillData, id);
    }

    public static string GetMainSkillDesc(MainSkill mainSkill)
    {
        // The description acts as a format string with the skill's ability value as {0}; an
        // unknown id gives an empty format and an empty result, and stray braces in the data would
        // throw FormatException.
        return string.Format(GetSkillDescription(CommonData.gameData.mainSkillData, mainSkill.id),
            CommonData.propertyData.GetSkillAbility(mainSkill));
    }

    public static string GetSubSkillDesc(int id)
    {
        return GetSkillDescription(CommonData.gameData.subSkillData, id);
    }

    public static string GetSubSkillDesc(SubSkill subSkill)
    {
        return string.Format(GetSkillDescription(CommonData.gameData.subSkillData, subSkill.id),
            CommonData.propertyData.GetSkillAbility(subSkill));
    }

    #endregion

    #region EventCard

    public static EventCardProperty GetEventCardData(int id)
    {
        EventCardProperty data;
        // Returns null rather than throwing when the id has no event card entry.
        if (CommonData.gameData.eventCardData.TryGetValue(id, out data))
        {
            return data;
        }
        else
        {
            return null;
        }
    }

    #endregion

    public static string GetManagerMsg(int id)
    {
        ManagerMsgProperty data;
        // Returns null for an unknown message id, unlike the skill name lookups, which fall back
        // to the id.
        if (CommonData.gameData.managerMsgData.TryGetValue(id, out data))
        {
            return data.text;
        }
        else
        {
            return null;
        }
    }

    public static string ToLocalizedString(this PitchType pitchType)
    {
        return LocalizationAttribute.GetLocalizedString(pitchType);
    }

    /// <summary>
    /// Same result as ToLocalizedString for PitchType, kept under a second name and marked
    /// obsolete.
    /// </summary>
    [Obsolete("ToLocalizedStringを使用してください")]
    public static string ToLocalization(this PitchType pitchType)
    {
        return LocalizationAttribute.GetLocalizedString(pitchType);
    }
}
