/*
 * Popup summarizing a player's result: Open fills ID, team name, rank with record, and a mail
 * address from CBTFinishInfoData, then shows it. Buttons copy the ID, open CBTDataLinkInfoPopup
 * with that ID, open the official home page, or ask to close and quit on OK. The copy and
 * data-link buttons read the ID from the label, so they depend on Open having rendered it.
 */
using UnityEngine;
using Valvador.NGUI;
using Valvador.UI;
using HRBall.DataModel;
using HRBall.Common;

namespace HRBall.Popup
{
    public class CBTFinishInfoPopup : NGUIPopup
    {
        public CBTFinishInfoPopup() {}

        public PopupState Open(CBTFinishInfoData data)
        {
            RenderPopup(data);
            return ShowPopup();
        }

        private void RenderPopup(CBTFinishInfoData data)
        {
            Find<UILabel>("Data/ID").text = data.id;
            Find<UILabel>("Data/TeamName").text = data.teamName;
            // Builds a rank-then-record label: text01 is formatted with rank, text02 with win,
            // lose and draw, then joined by {0}({1}); if they yield X and Y the label reads X(Y).
            Find<UILabel>("Data/Rank").text = string.Format("{0}({1})", string.Format(Localization.Get("singleLeague_play_text01"), data.rank),
                                                                        string.Format(Localization.Get("singleLeague_play_text02"), data.win, data.lose, data.draw));
            Find<UILabel>("Data/Mail").text = data.csMail;
        }

        protected override void OnFirstShow()
        {
            EventDelegate.Add(Find<UIButton>("Frame/CloseBtn").onClick, OnClickCloseBtn);
            EventDelegate.Add(Find<UIButton>("Frame/CopyBtn").onClick, OnClickCopyBtn);
            EventDelegate.Add(Find<UIButton>("Frame/DataLinkBtn").onClick, OnClickDataLinkBtn);
            EventDelegate.Add(Find<UIButton>("Frame/HomePageBtn").onClick, OnClickHomePageBtn);
        }

        protected override void OnShow()
        {
        }
        void OnClickCopyBtn()
        {
            SystemClipboard.SetClipboardText(Find<UILabel>("Data/ID").text);
        }
        void OnClickDataLinkBtn()
        {
            UIManager.Instance.Popup<CBTDataLinkInfoPopup>().Open(Find<UILabel>("Data/ID").text);
        }
        void OnClickHomePageBtn()
        {
            ToyManager.Instance.ShowOfficialHome();
        }
        void OnClickCloseBtn()
        {
            PopupState message = HRBallUIManager.Instance.MessagePopup.Open(Localization.Get("info_popup_gameClose"), false);
            // Quitting runs only when OK is chosen.
            message.OnOK = delegate(PopupState p)
            {
                Application.Quit();
            };
        }
    }
}
