/*
 * Shows the details of one lineup player and offers two actions that hand control back to the
 * lineup view. Open stores the builder and player id. OnShow looks the player up in the builder,
 * labels the position-change button for batters or pitchers, links the skill display to the
 * builder and fills the detail panel. Both buttons close the popup and then pass the stored player
 * id to the current LineupView, so it must be a LineupView.
 */
using UnityEngine;

using Valvador.Data;
using Valvador.NGUI;
using Valvador.UI;
using HRBall.DataModel;
using HRBall.View;
using HRBall.Components;

namespace HRBall.Popup
{
    public class LineupPlayerPopup : NGUIPopup
    {
        private LineupBuilder builder;
        private long playerId;

        /// <summary>
        /// Stored before ShowPopup because OnShow and Refresh read both values.
        /// </summary>
        public PopupState Open(LineupBuilder builder, long playerId)
        {
            this.builder = builder;
            this.playerId = playerId;
            return ShowPopup();
        }

        protected override void OnFirstShow()
        {
            EventDelegate.Set(this.Find<UIButton>("Content/PositionChange").onClick, SelectPlayer);
            EventDelegate.Set(this.Find<UIButton>("Content/SubstitutePlayer").onClick, SubstitutePlayer);

            this.Find<PlayerDetail>("Content/Player").Card.LongPressAction = PlayerRenderer.LongPressActions.UnreleasableBigCard;
        }

        protected override void OnShow()
        {
            var player = builder.GetPlayer(playerId);

            // Batters and pitchers get different label keys on the same button.
            this.Find<UILocalize>("Content/PositionChange/Label").key = player.IsBatter
                ? "lineup_playerDetails_button01" : "lineup_playerDetails_button03";

            this.Find<PlayerDetail>("Content/Player").InfoRenderer.SkillRenderer.LineupBuilder = builder;
            this.Find<PlayerDetail>("Content/Player").InfoRenderer.SkillRenderer.SkillGroupButton.SkillGroup =
                PlayerSkillGroup.Ability;

            Refresh();

            // While a tutorial is running, the tutorial popup is told to accept touches on the
            // substitute button so the tutorial flow can reach it.
            if (TutorialPopup.IsActive)
            {
                var popup = UIManager.Instance.Popup<TutorialPopup>();
                popup.AddTouch(this.Find<BoxCollider>("Content/SubstitutePlayer"));
            }
        }

        /// <summary>
        /// After a sync the player is looked up again by id, so the panel shows the refreshed data.
        /// </summary>
        void OnSyncPlayers()
        {
            Refresh();
        }

        private void Refresh()
        {
            this.Find<DataHolder>("Content/Player").Data = builder.GetPlayer(playerId);
        }

        private void SelectPlayer()
        {
            // Closes first, so the view's follow-up UI opens without this popup on top.
            Close();

            var lineupView = UIManager.Instance.CurrentView as LineupView;
            lineupView.SelectPlayer(playerId);
        }

        private void SubstitutePlayer()
        {
            Close();

            var lineupView = UIManager.Instance.CurrentView as LineupView;
            lineupView.SubstitutePlayer(playerId);
        }
    }
}
