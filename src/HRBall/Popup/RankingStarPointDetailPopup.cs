/*
 * Shows a total ranking score and the list of standing points that add up to it. Open stores both
 * values, shows the layer and then writes them out through SetInfo. The list's row renderer is set
 * once on first show.
 */
using UnityEngine;
using System.Collections.Generic;
using HRBall;
using HRBall.DataModel;
using Valvador;
using Valvador.Data;
using Valvador.UI;
using Valvador.NGUI;

namespace HRBall.Popup
{
    public class RankingStarPointDetailPopup : NGUIPopup
    {

        #region Variables
        private int totalScore;
        private List<RankingGameStandingPoint> standingPoint;
        #endregion

        #region Custom Functions

        public PopupState Open( int totalScore, List<RankingGameStandingPoint> standingPoint ) {
            this.totalScore = totalScore;
            this.standingPoint = standingPoint;

            ShowLayer();

            SetInfo();

            return state;
        }

        #endregion

        #region Base Popup Functions

        protected override void OnFirstShow() {
            Find<DataScrollPanel>("ScoreList/Scroll/Data").RenderItem = OnDrawScoreItem;
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Writes the stored total and binds the stored list. Because Open calls this after
        /// ShowLayer, the renderer from OnFirstShow is already in place.
        /// </summary>
        private void SetInfo() {
            Find<UILabel>( "Total/Score" ).text = totalScore.ToString();
            Find<DataHolder>( "ScoreList/Scroll/Data" ).Data = standingPoint;
        }

        private void OnDrawScoreItem( GameObject go, object value ) {
            RankingGameStandingPoint point = value as RankingGameStandingPoint;
            // A count above 1 appends a multiplier; for example, a count of 3 gives the type text
            // followed by " x3". A count of 1 or less shows the type text alone.
            if ( point.count > 1 ) {
                go.Find<UILabel>( "Desc" ).text = RankingGameStandingTypeUtils.ToLocalizedString( point.type ) + " x" + point.count;
            } else {
                go.Find<UILabel>( "Desc" ).text = RankingGameStandingTypeUtils.ToLocalizedString( point.type );
            }
            go.Find<UILabel>("Score").text = point.score.ToString();
        }

        #endregion
    }
}
