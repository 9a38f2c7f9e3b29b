/*
 * Lets the user pick a new main player from the players who are not main and whose status passes
 * PlayerStatusUtils.CanBeMainPlayer. Every selection change in the card list goes through
 * SetSelectedPlayer, which keeps the OK button, its effect, the detail panel and selectedPlayer in
 * step. Confirming runs the Save coroutine, which posts the choice to the server. On success it
 * sets mainPlayer on the matching entry in CommonData.players, clears it on the rest, and
 * broadcasts OnSyncPlayers to the UI layers. OnSyncPlayers rebuilds the list and finds the
 * selection again by id.
 */
using HRBall.Components;
using HRBall.DataModel;
using Valvador;
using Valvador.Data;
using Valvador.Http;
using Valvador.NGUI;
using Valvador.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace HRBall.Popup
{
    public class ChangeMainPlayerPopup : NGUIPopup
    {
        [SerializeField]
        private PlayerCardList inventoryList;

        Player selectedPlayer;

        public PopupState Open()
        {
            return ShowPopup();
        }

        protected override void OnFirstShow()
        {
            // Every selection change in the list is routed through SetSelectedPlayer.
            this.inventoryList.OnSelectionChange = OnInventorySelectionChange;
        }

        protected override void OnShow()
        {
            this.inventoryList.Init(GetInventoryPlayers(), PlayerFilterType.All, null, null);
            // Each show starts with nothing selected, which keeps OK disabled until a card is
            // picked.
            this.SetSelectedPlayer(null);
            Find<PlayerDetail>("Selection").SkillGroup = PlayerSkillGroup.Ability;
        }

        protected override void OnResult(PopupResults result)
        {
            // OK is not passed to the base class here. Save closes the popup from its finally
            // block after the request, while every other result closes at once.
            if (result == PopupResults.OK) StartCoroutine("Save");
            else base.OnResult(result);
        }

        IEnumerator Save()
        {
            try
            {
                Loading = true;

                using (HttpRequest _ClientManager = HttpApi.Request("POST", "/change-main-player", new
                {
                    mainPlayerId = selectedPlayer.id,
                    userId = CommonData.user.userId
                }))
                {
                    yield return HttpApi.Send<HttpRequest>(_ClientManager, _ => {
                        // Each player is compared with selectedPlayer using ==. The matching
                        // player gets mainPlayer true and every other player gets false.
                        CommonData.players.ForEach(p => p.mainPlayer = p == selectedPlayer);
                        // DontRequireReceiver lets layers that have no OnSyncPlayers method ignore
                        // the message.
                        UIManager.Instance.SendMessageToLayers("OnSyncPlayers", null, SendMessageOptions.DontRequireReceiver);
                    });
                }
            }
            finally
            {
                // The finally block runs when the coroutine finishes or is disposed. Loading is
                // reset and the popup closes with OK whether or not the success callback ran.
                Loading = false;
                base.OnResult(PopupResults.OK);
            }
        }

        private static List<Player> GetInventoryPlayers()
        {
            // Players who are already main or whose status is not eligible are left out of the
            // list.
            return CommonData.players.FindAll(p => p.mainPlayer == false && PlayerStatusUtils.CanBeMainPlayer(p.status));
        }

        private void OnSyncPlayers()
        {
            List<Player> players = GetInventoryPlayers();
            this.inventoryList.Players = players;

            if (this.selectedPlayer != null)
            {
                // Find returns null when the selected player is no longer in the eligible list.
                // That clears the selection and disables OK.
                this.SetSelectedPlayer(players.Find(p => p.id == this.selectedPlayer.id));
            }
        }

        private void OnInventorySelectionChange()
        {
            // Only the first selection is used, and an empty selection clears it.
            if (this.inventoryList.Selections.Count == 0)
            {
                this.SetSelectedPlayer(null);
            }
            else
            {
                this.SetSelectedPlayer(this.inventoryList.Selections[0]);
            }
        }

        private void SetSelectedPlayer(Player player)
        {
            LableStyles.ButtonEnabled(this.Find<UIButton>("OK"), (player != null));
            Find<EffectManager>("OK").Set(player != null);
            this.Find<DataHolder>("Selection").Data = player;
            this.selectedPlayer = player;
        }
    }
}
