/*
 * Shows a scroll list of league game results for either single or growth leagues. Each Open
 * overload stores the league type and its list, shows the layer, then binds the row renderer and
 * the list. OnFirstShow binds in the same way from the stored fields, choosing the list by type.
 * OnDrawTeamResult fills one row: names, scores, records, ranks and logos for both sides. It then
 * places the win and loss pitchers by which side scored more, or shows dashes and a draw mark on a
 * tie.
 */
using UnityEngine;
using System.Collections.Generic;
using HRBall;
using HRBall.DataModel;
using Valvador;
using Valvador.Data;
using Valvador.UI;
using Valvador.NGUI;
using Valvador.Http;

namespace HRBall.Popup
{
    public class OtherTeamResultPopup : NGUIPopup
    {
        /// <summary>
        /// Selects the summary class that rows are cast to and the stored list that OnFirstShow
        /// binds. It has to agree with the list most recently passed to Open.
        /// </summary>
        private LeagueType type;
        /// <summary>
        /// Only the list for the current type is read. The other keeps what an earlier Open stored,
        /// or stays empty.
        /// </summary>
        private List<SingleLeagueGameResultSummary> singleLeagueGRS = new List<SingleLeagueGameResultSummary>();
        private List<GrowthLeagueGameResultSummary> growthLeagueGRS = new List<GrowthLeagueGameResultSummary>();
        #region Custom Functions

        /// <summary>
        /// The fields are set before ShowLayer, so an OnFirstShow that runs during the show binds
        /// this list.
        /// </summary>
        public PopupState Open( LeagueType type, List<SingleLeagueGameResultSummary> resultInfos ) {
            this.type = type;
            this.singleLeagueGRS = resultInfos;
            ShowLayer();
            Find<DataScrollPanel>( "Info/Scroll/Data" ).RenderItem = OnDrawTeamResult;
            Find<DataHolder>( "Info/Scroll/Data" ).Data = resultInfos;
            return state;
        }

        public PopupState Open( LeagueType type, List<GrowthLeagueGameResultSummary> resultInfos ) {
            this.type = type;
            this.growthLeagueGRS = resultInfos;
            ShowLayer();
            Find<DataScrollPanel>( "Info/Scroll/Data" ).RenderItem = OnDrawTeamResult;
            Find<DataHolder>( "Info/Scroll/Data" ).Data = resultInfos;
            return state;
        }

        #endregion
        #region Base Popup Functions

        /// <summary>
        /// Binds on first show. Each Open also rebinds the list it is given after showing.
        /// </summary>
        protected override void OnFirstShow() {
            base.OnFirstShow();

            Find<DataScrollPanel>( "Info/Scroll/Data" ).RenderItem = OnDrawTeamResult;
            if ( type == LeagueType.Single ) {
                Find<DataHolder>( "Info/Scroll/Data" ).Data = singleLeagueGRS;
            } else {
                Find<DataHolder>( "Info/Scroll/Data" ).Data = growthLeagueGRS;
            }
        }

        #endregion
        #region Event Handlers
        private void OnDrawTeamResult( GameObject go, object value ) {
            LeagueTeam awayTeam;
            LeagueTeam homeTeam;
            LeagueGame game;

            // The base summary provides the pitcher win, loss and save counts used below for both
            // league kinds.
            LeagueGameResultSummary result = value as LeagueGameResultSummary;
            // Each row is cast by the stored type, so the bound list must be of that type's
            // summary class.
            if ( type == LeagueType.Single ) {
                SingleLeagueGameResultSummary single = value as SingleLeagueGameResultSummary;
                awayTeam = single.awayTeam;
                homeTeam = single.homeTeam;
                game = single.game;
            } else {
                GrowthLeagueGameResultSummary growth = value as GrowthLeagueGameResultSummary;
                awayTeam = growth.awayTeam;
                homeTeam = growth.homeTeam;
                game = growth.game;
            }

            go.Find<UILabel>("Away/Name").text = awayTeam.teamName;
            go.Find<UILabel>("Away/Score").text = game.awayScore.ToString();
            // Fills the localized format with wins, losses and draws in that order, for example
            // 10, 5 and 1.
            go.Find<UILabel>("Away/Record").text = string.Format(Localization.Get("singleLeague_play_text02"), awayTeam.win, awayTeam.loss, awayTeam.draw);
            go.Find<UILabel>("Away/Rank").text = string.Format( Localization.Get( "singleLeague_play_text01" ), awayTeam.rank );
            SpriteStyles.LargeTeamLogo( go.Find<UISprite>( "Away/Logo" ), awayTeam.preferedTeam );

            go.Find<UILabel>("Home/Name").text = homeTeam.teamName;
            go.Find<UILabel>("Home/Score").text = game.homeScore.ToString();
            go.Find<UILabel>("Home/Record").text = string.Format(Localization.Get("singleLeague_play_text02"), homeTeam.win, homeTeam.loss, homeTeam.draw);
            go.Find<UILabel>( "Home/Rank" ).text = string.Format( Localization.Get( "singleLeague_play_text01" ), homeTeam.rank );
            SpriteStyles.LargeTeamLogo( go.Find<UISprite>( "Home/Logo" ), homeTeam.preferedTeam );

            bool isDraw = false;
            // When the away side wins, for example 5 to 3, the away column shows the winning
            // pitcher and the home column the losing one.
            if ( game.awayScore > game.homeScore ) {
                go.Find<UILabel>( "Away/StartPitcher" ).text = game.winPitcherPlayerName;
                go.Find<UILabel>( "Away/StartPitcherRecord" ).text = string.Format( Localization.Get( "singleLeague_play_text02" ), result.winPitcherWin, result.winPitcherLoss, result.winPitcherSave );

                go.Find<UILabel>( "Home/StartPitcher" ).text = game.lossPitcherPlayerName;
                go.Find<UILabel>( "Home/StartPitcherRecord" ).text = string.Format( Localization.Get( "singleLeague_play_text02" ), result.lossPitcherWin, result.lossPitcherLoss, result.lossPitcherSave );

                go.Find<UISprite>( "Away/Image" ).spriteName = "txt_win";
                go.Find<UISprite>( "Home/Image" ).spriteName = "txt_lose";
            } else if ( game.awayScore < game.homeScore ) {
                go.Find<UILabel>( "Away/StartPitcher" ).text = game.lossPitcherPlayerName;
                go.Find<UILabel>( "Away/StartPitcherRecord" ).text = string.Format( Localization.Get( "singleLeague_play_text02" ), result.lossPitcherWin, result.lossPitcherLoss, result.lossPitcherSave );

                go.Find<UILabel>( "Home/StartPitcher" ).text = game.winPitcherPlayerName;
                go.Find<UILabel>( "Home/StartPitcherRecord" ).text = string.Format( Localization.Get( "singleLeague_play_text02" ), result.winPitcherWin, result.winPitcherLoss, result.winPitcherSave );

                go.Find<UISprite>( "Away/Image" ).spriteName = "txt_lose";
                go.Find<UISprite>( "Home/Image" ).spriteName = "txt_win";
            } else {
                // On equal scores, for example 3 to 3, no pitcher names or records are shown.
                isDraw = true;
                go.Find<UILabel>( "Away/StartPitcher" ).text = "-";
                go.Find<UILabel>( "Away/StartPitcherRecord" ).text = string.Empty;
                go.Find<UILabel>( "Home/StartPitcher" ).text = "-";
                go.Find<UILabel>( "Home/StartPitcherRecord" ).text = string.Empty;
            }

            // On a draw the sprite names are not reset, so a reused row keeps its old images; they
            // are hidden just below.
            go.Find<UISprite>( "Away/Image" ).MakePixelPerfect();
            go.Find<UISprite>( "Home/Image" ).MakePixelPerfect();

            // Only one of the two results is visible: both win/lose images, or the Draw object.
            go.Find( "Away/Image" ).SetActive( !isDraw );
            go.Find( "Home/Image" ).SetActive( !isDraw );
            go.Find( "Draw" ).SetActive( isDraw );
        }
        #endregion

    }
}
