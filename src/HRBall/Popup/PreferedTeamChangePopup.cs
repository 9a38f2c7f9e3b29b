/*
 * Lets the user pick a new favourite team from a grid of logos and sends the choice to the server,
 * either as a product purchase or by using a gift, depending on the flag passed to Open. The team
 * list is built on first show, and each show binds it to the grid and refreshes the confirm
 * button. Clicking a logo highlights it and stores its DataHolder. Confirming turns that holder's
 * data into a team name and starts the matching request coroutine, which on success updates
 * CommonData and opens the completion popup.
 */
using HRBall.DataModel;
using Valvador;
using Valvador.Data;
using Valvador.Http;
using Valvador.NGUI;
using Valvador.UI;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace HRBall.Popup
{
    public partial class PreferedTeamChangePopup : NGUIPopup
    {
        private List<TeamOrigin> teamList = new List<TeamOrigin>();
        /// <summary>
        /// Grid cell currently highlighted, or null when nothing is picked; CheckSelectTeam enables
        /// the confirm button only when it is set.
        /// </summary>
        private DataHolder selectedTeam;
        private long productId;
        private bool isPresent;

        public PreferedTeamChangePopup()
      : base()
    {
    }

        /// <summary>
        /// Clears any earlier selection, so the confirm button starts disabled on every open.
        /// </summary>
        public PopupState Open(long productId, bool isPresent = false)
        {
            this.productId = productId;
            this.isPresent = isPresent;
            this.selectedTeam = null;
            return this.ShowPopup();
        }

        protected override void OnFirstShow()
        {
            Find<DataGridPanel>("Grid").RenderItem = new DataPanel.RenderItemDelegate(this.DrawTeamLogo);
            Find<DataGridPanel>("Grid").AddChildEventListener(new DataEvents()
            {
                OnClick = new Action<DataEventSource>(this.OnClickTeamLogo)
            });
            EventDelegate.Add(Find<UIButton>("ConfirmBtn").onClick, new EventDelegate.Callback(this.OnClickConfirmBtn));
            // Team values 1 to 12 are added, and the list is re-sorted by GetSortOrder after each
            // add; the final order matches a single sort at the end.
            for (int index = 0; index < 12; ++index)
            {
                this.teamList.Add((TeamOrigin)(index + 1));
                this.teamList.Sort((Comparison<TeamOrigin>)((x, y) => x.GetSortOrder().CompareTo(y.GetSortOrder())));
            }
        }

        protected override void OnShow()
        {
            Find<DataHolder>("Grid").Data = this.teamList;
            this.CheckSelectTeam();
        }

        private void OnClickConfirmBtn()
        {
            if ((UnityEngine.Object)this.selectedTeam != (UnityEngine.Object)null)
            {
                // The holder's data is the team value. It is cast through int to TeamOrigin, and
                // its enum name is the string that is sent and later parsed back in
                // SendTeamChange.
                string team = ((TeamOrigin)(int)this.selectedTeam.GetComponent<DataHolder>().Data).ToString();
                // isPresent from Open chooses between using the gift and buying the product, both
                // with the productId given to Open.
                if (this.isPresent)
                    this.StartCoroutine(this.PostReceiveCommonItem(team));
                else
                    this.StartCoroutine(this.PostProductPurchase(team));
            }
            else
                UIManager.Instance.Popup<MessagePopup>().Open(Localization.Get("teamChange_popup_text01"), false);
        }

        /// <summary>
        /// Buys the change item (productId) for the chosen team.
        /// </summary>
        private System.Collections.IEnumerator PostProductPurchase(string team)
        {
            return SendTeamChange(HttpApi.Call(nameof(HttpApi.PostProducts), "productId", productId, "value", team), team);
        }

        /// <summary>
        /// Uses the present (productId is the gift's id) for the chosen team.
        /// </summary>
        private System.Collections.IEnumerator PostReceiveCommonItem(string team)
        {
            return SendTeamChange(HttpApi.PatchGift(productId, team), team);
        }

        /// <summary>
        /// Sends the change; when the server takes it, the team's favourite is the chosen one and
        /// the completion popup shows; closing it closes this popup. A failure stays here.
        /// </summary>
        private System.Collections.IEnumerator SendTeamChange(HttpRequest request, string team)
        {
            Loading = true;
            using (request)
            {
                yield return request.Send();
                Loading = false;
                if (!request.IsSuccess)
                    yield break;
                TeamOrigin teamOrigin = (TeamOrigin)Enum.Parse(typeof(TeamOrigin), team);
                CommonData.team.preferedTeam = teamOrigin;
                UIManager.Instance.Popup<PreferedTeamChangeCompletePopup>().Open(teamOrigin).OnClose = p => Close();
            }
        }

        private void OnClickTeamLogo(DataEventSource source)
        {
            // The previously highlighted cell is restored before the new one is marked.
            this.DeselectTeam();
            this.selectedTeam = source as DataHolder;
            this.selectedTeam.gameObject.Find<UISprite>("Bg").spriteName = "com_frame_A_on";
            // A selected frame uses full opacity; unselected frames use alpha 80 of 255.
            this.selectedTeam.gameObject.Find<UISprite>("Bg").color = new Color32((byte)byte.MaxValue, (byte)byte.MaxValue, (byte)byte.MaxValue, (byte)byte.MaxValue);
            this.CheckSelectTeam();
        }

        private void DrawTeamLogo(GameObject go, object value)
        {
            TeamOrigin teamOrigin = (TeamOrigin)(int)value;
            SpriteStyles.LargeTeamLogo(go.Find<UISprite>(string.Empty), teamOrigin);
            // The current favourite's logo is disabled, so it cannot be picked again.
            go.Find<UIButton>(string.Empty).isEnabled = !(teamOrigin == CommonData.team.preferedTeam);
            go.Find<UISprite>("Bg").color = new Color32((byte)byte.MaxValue, (byte)byte.MaxValue, (byte)byte.MaxValue, (byte)80);
            go.Find<UISprite>("Bg").spriteName = "com_frame_A_off";
        }

        private void DeselectTeam()
        {
            if (!((UnityEngine.Object)this.selectedTeam != (UnityEngine.Object)null))
                return;
            this.selectedTeam.gameObject.Find<UISprite>("Bg").spriteName = "com_frame_A_off";
            this.selectedTeam.gameObject.Find<UISprite>("Bg").color = new Color32((byte)byte.MaxValue, (byte)byte.MaxValue, (byte)byte.MaxValue, (byte)80);
            this.selectedTeam = (DataHolder)null;
        }

        private void CheckSelectTeam()
        {
            // The button state and the grayed label both follow whether a team is selected.
            this.Find<UIButton>("ConfirmBtn").IsEnabled((UnityEngine.Object)this.selectedTeam != (UnityEngine.Object)null);
            this.Find<UILabel>("ConfirmBtn/Label").ButtonGrayed4((UnityEngine.Object)this.selectedTeam != (UnityEngine.Object)null);
        }
    }
}
