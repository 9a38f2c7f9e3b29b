/*
 * Gives each TeamOrigin member a league, names, sprite and sort order through a
 * TeamOriginAttribute on its enum field, which is read back by reflection. It also maps the twelve
 * listed teams to uniform asset names and localized team names with switches. Every attribute
 * getter repeats the reflection lookup on each call. GetUniformName and GetTeamName ignore the
 * attribute and return null for any team they don't list.
 */
using System;
using System.Reflection;
using UnityEngine;
using Valvador.LitJson;

namespace HRBall.DataModel
{
    [AttributeUsage(AttributeTargets.Field)]
    public class TeamOriginAttribute : Attribute
    {
        public League League;
        public string FullName;
        public string ShortName;
        public string SpriteName;
        /// <summary>
        /// GetSortOrder returns int.MaxValue for a member without the attribute, which is above any
        /// order value a real attribute would likely hold.
        /// </summary>
        public int SortOrder;
        public string AbbName;
    }

    public static class TeamOriginExtensions
    {

        /// <summary>
        /// Returns null when the value names no field, such as a number outside the enum's members,
        /// or when the field has no TeamOriginAttribute; each caller picks its own fallback for
        /// that null.
        /// </summary>
        private static TeamOriginAttribute GetAttribute(TeamOrigin team)
        {
            var field = typeof(TeamOrigin).GetField(team.ToString());
            return field != null ? Attribute.GetCustomAttribute(field, typeof(TeamOriginAttribute)) as TeamOriginAttribute : null;
        }

        /// <summary>
        /// Unlike the other getters it reads League with no null check, so the team must carry the
        /// attribute.
        /// </summary>
        public static League GetLeague(this TeamOrigin team)
        {
            var attribute = GetAttribute(team);
            return attribute.League;
        }

        /// <summary>
        /// Gives null when no attribute is found; GetShortName and GetSpriteName use the same
        /// fallback.
        /// </summary>
        public static string GetFullName(this TeamOrigin team)
        {
            var attribute = GetAttribute(team);
            return attribute != null ? attribute.FullName : null;
        }

        public static string GetShortName(this TeamOrigin team)
        {
            var attribute = GetAttribute(team);
            return attribute != null ? attribute.ShortName : null;
        }

        /// <summary>
        /// Falls back to string.Empty rather than null, so the result can be concatenated or shown
        /// as it is.
        /// </summary>
        public static string GetAbbName(this TeamOrigin team)
        {
            var attribute = GetAttribute(team);
            return attribute != null ? attribute.AbbName : string.Empty;
        }

        public static string GetSpriteName(this TeamOrigin team)
        {
            var attribute = GetAttribute(team);
            return attribute != null ? attribute.SpriteName : null;
        }

        public static int GetSortOrder(this TeamOrigin team)
        {
            var attribute = GetAttribute(team);
            return attribute != null ? attribute.SortOrder : int.MaxValue;
        }

        /// <summary>
        /// Builds the uniform asset name from a side prefix and a per-team suffix; for example
        /// HANSHIN_TIGERS with AWAY gives away_tigrs_d. Any side other than AWAY takes the home_
        /// prefix.
        /// </summary>
        public static string GetUniformName(this TeamOrigin team, HomeAway homeAway)
        {
            string prefix = string.Empty;

            if (homeAway == HomeAway.AWAY)
                prefix = "away_";
            else
                prefix = "home_";

            switch (team)
            {
                case TeamOrigin.YOMIURI_GIANTS:
                    return prefix + "giants_d";
                case TeamOrigin.CHUNICHI_DRAGONS:
                    return prefix + "dragons_d";
                case TeamOrigin.HANSHIN_TIGERS:
                    return prefix + "tigrs_d";
                case TeamOrigin.TOKYO_YAKULT_SWALLOWS:
                    return prefix + "yakult_d";
                case TeamOrigin.HIROSHIMA_TOYO_CARP:
                    return prefix + "carp_d";
                case TeamOrigin.YOKOHAMA_DENA_BAYSTARS:
                    return prefix + "baysters_d";
                case TeamOrigin.SAITAMA_SEIBU_LIONS:
                    return prefix + "lions_d";
                case TeamOrigin.FUKUOKA_SOFTBANK_HAWKS:
                    return prefix + "softbank_d";
                case TeamOrigin.CHIBA_LOTTE_MARINES:
                    return prefix + "marines_d";
                case TeamOrigin.HOKKAIDO_NIPPONHAM_FIGHTERS:
                    return prefix + "nipponham_d";
                case TeamOrigin.ORIX_BUFFALOES:
                    return prefix + "buffaloes_d";
                case TeamOrigin.TOHOKU_RAKUTEN_GOLDEN_EAGLES:
                    return prefix + "rakuten_d";
                default:
                    return null;
            }
        }

        /// <summary>
        /// Returns the localized score cut-in name, with keys numbered team01 to team12 in the same
        /// team order as GetUniformName; any other value returns null without calling Localization.
        /// </summary>
        public static string GetTeamName(this TeamOrigin team)
        {
            switch (team)
            {
                case TeamOrigin.YOMIURI_GIANTS:
                    return Localization.Get("ingame_scoreCutin_team01");
                case TeamOrigin.CHUNICHI_DRAGONS:
                    return Localization.Get("ingame_scoreCutin_team02");
                case TeamOrigin.HANSHIN_TIGERS:
                    return Localization.Get("ingame_scoreCutin_team03");
                case TeamOrigin.TOKYO_YAKULT_SWALLOWS:
                    return Localization.Get("ingame_scoreCutin_team04");
                case TeamOrigin.HIROSHIMA_TOYO_CARP:
                    return Localization.Get("ingame_scoreCutin_team05");
                case TeamOrigin.YOKOHAMA_DENA_BAYSTARS:
                    return Localization.Get("ingame_scoreCutin_team06");
                case TeamOrigin.SAITAMA_SEIBU_LIONS:
                    return Localization.Get("ingame_scoreCutin_team07");
                case TeamOrigin.FUKUOKA_SOFTBANK_HAWKS:
                    return Localization.Get("ingame_scoreCutin_team08");
                case TeamOrigin.CHIBA_LOTTE_MARINES:
                    return Localization.Get("ingame_scoreCutin_team09");
                case TeamOrigin.HOKKAIDO_NIPPONHAM_FIGHTERS:
                    return Localization.Get("ingame_scoreCutin_team10");
                case TeamOrigin.ORIX_BUFFALOES:
                    return Localization.Get("ingame_scoreCutin_team11");
                case TeamOrigin.TOHOKU_RAKUTEN_GOLDEN_EAGLES:
                    return Localization.Get("ingame_scoreCutin_team12");
                default:
                    return null;
            }
        }
    }
}
