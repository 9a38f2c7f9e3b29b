/*
 * Shows what a finished growth league training gave. Open sets the title from the training's name
 * and the body from the reward type through GetDescription, then shows the popup.
 */
using HRBall.DataModel;
using Valvador;
using Valvador.Data;
using Valvador.NGUI;
using Valvador.Resource;
using Valvador.UI;
using UnityEngine;

namespace HRBall.Popup
{
    public class GrowthLeagueTrainingResultPopup : NGUIPopup
    {
        public PopupState Open(GrowthLeagueTraining growthLeagueTraining, GrowthLeagueTrainingReward growthLeagueTrainingReward)
        {
            this.Find<UILabel>("Frame/Label").text = GetDescription(growthLeagueTrainingReward);
            this.Find<UILabel>("Frame/Title/Label").text = GrowthLeagueTrainings.GetName(growthLeagueTraining);
            return ShowPopup();
        }

        /// <summary>
        /// Maps the reward type to its localized text. The four player-grade rewards share one
        /// pattern filled with the player's display name and a grade label. For example,
        /// RARE_PLAYER fills text15 with the name of the player's origin and
        /// "common_grade_rare_eng". The skill book, facility cube, evaluation, ability and
        /// next-stage experience rewards use fixed texts. EXTRA_EXP also has a text here, though
        /// the training popup shows experience details for it instead.
        /// </summary>
        private string GetDescription(GrowthLeagueTrainingReward growthLeagueTrainingReward)
        {
            switch(growthLeagueTrainingReward.growthLegaueTrainingReward)
            {
                case GrowthLeagueTrainingRewardEnum.EXTRA_EVALUATION_POINT:
                    return Localization.Get("instructiveLeague_practice_text12");

                case GrowthLeagueTrainingRewardEnum.NEXT_STAGE_PLAYER_ALL_ABILITY_UP:
                    return Localization.Get("instructiveLeague_practice_text13");

                case GrowthLeagueTrainingRewardEnum.EXTRA_EXP:
                    return Localization.Get("instructiveLeague_practice_text14");

                case GrowthLeagueTrainingRewardEnum.RARE_PLAYER:
                    // The display name comes from the player's origin record, looked up in
                    // CommonData by the reward player's origin id.
                    return string.Format(Localization.Get("instructiveLeague_practice_text15"), CommonData.FindPlayerOrigin(growthLeagueTrainingReward.player.PlayerOrigin.playerOriginId).DisplayName, Localization.Get("common_grade_rare_eng"));

                case GrowthLeagueTrainingRewardEnum.ELITE_PLAYER:
                    return string.Format(Localization.Get("instructiveLeague_practice_text15"), CommonData.FindPlayerOrigin(growthLeagueTrainingReward.player.PlayerOrigin.playerOriginId).DisplayName, Localization.Get("common_grade_elite_eng"));

                case GrowthLeagueTrainingRewardEnum.SUPER_ELITE_PLAYER:
                    return string.Format(Localization.Get("instructiveLeague_practice_text15"), CommonData.FindPlayerOrigin(growthLeagueTrainingReward.player.PlayerOrigin.playerOriginId).DisplayName, Localization.Get("common_grade_superElite_eng"));

                case GrowthLeagueTrainingRewardEnum.HERO_PLAYER:
                    return string.Format(Localization.Get("instructiveLeague_practice_text15"), CommonData.FindPlayerOrigin(growthLeagueTrainingReward.player.PlayerOrigin.playerOriginId).DisplayName, Localization.Get("common_grade_hero_eng"));

                case GrowthLeagueTrainingRewardEnum.SUB_SKILL_BOOK_4:
                    return Localization.Get("instructiveLeague_practice_text21");

                case GrowthLeagueTrainingRewardEnum.TEAM_FACILITY_PARTS_CUBE:
                    return Localization.Get("instructiveLeague_practice_text22");

                case GrowthLeagueTrainingRewardEnum.NEXT_STAGE_EXTRA_EXP:
                    return Localization.Get("instructiveLeague_practice_text17");
            }

            // Any reward type not listed leaves the label's text null.
            return null;
        }
    }
}
