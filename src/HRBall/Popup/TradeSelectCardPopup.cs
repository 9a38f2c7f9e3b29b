/*
 * Lets the user pick one of their own player cards for a trade, either to register a new trade or
 * to answer an existing one. Open stores the trade, player, mode and ticket, shows the layer and
 * builds the list through SetInfo. SetInfo chooses eligible players and the offered grade filter
 * from mode and ticket, and resets the decision button to disabled. List selection changes arrive
 * at OnClickPlayer, which shows the first selected card and enables the button. OnClickDecision
 * hands that card to the next popup for the mode and closes.
 */
using HRBall.DataModel;
using Valvador;
using Valvador.NGUI;
using Valvador.UI;
using System;
using System.Collections.Generic;

namespace HRBall.Popup
{
    public class TradeSelectCardPopup : NGUIPopup
    {
        [UnityEngine.SerializeField] private Components.PlayerCardList inventoryList;

        public PopupState Open(Trade tradeInfo, Player tradePlayer, TradeSelectCardPopupType type, View.TradeTicketType ticket = View.TradeTicketType.Tticket)
        {
            SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey("SHOW_TRADE");

            this.tradeInfo = tradeInfo;
            this.tradePlayer = tradePlayer;
            this.type = type;
            this.ticket = ticket;
            // The layer is shown before SetInfo looks up and fills its child objects.
            ShowLayer();
            SetInfo();
            return state;
        }

        protected override void OnFirstShow()
        {
            // Added once here, so reopening the popup does not stack extra decision handlers.
            EventDelegate.Add(Find<UIButton>("Frame/DecisionBtn").onClick, OnClickDecision);
        }

       
        private List<Player>                 inventoryPlayers = new List<Player>();
        private Trade                        tradeInfo;
        private Player                       tradePlayer;
        /// <summary>
        /// Starts as Max, which matches no case in SetInfo or OnClickDecision until Open sets a
        /// real mode.
        /// </summary>
        private TradeSelectCardPopupType     type = TradeSelectCardPopupType.Max;
        private View.TradeTicketType         ticket;
        /// <summary>
        /// Grades are compared by enum order: grades up to and including SUPER_ELITE belong to the
        /// Tticket, higher grades to the other ticket.
        /// </summary>
        private PlayerGrade                  normalTicketGradeLimit = PlayerGrade.SUPER_ELITE;

        private void SetInfo()
        {
            inventoryPlayers.Clear();

            switch (type)
            {
                case TradeSelectCardPopupType.Register:
                    // For registering, tradable cards are split at the limit: Tticket lists grades
                    // <= SUPER_ELITE, any other ticket lists the grades above it.
                    if (ticket == View.TradeTicketType.Tticket)
                        inventoryPlayers = CommonData.players.FindAll(p => p.tradable && p.PlayerOrigin.grade <= normalTicketGradeLimit);
                    else
                        inventoryPlayers = CommonData.players.FindAll(p=>p.tradable && p.PlayerOrigin.grade > normalTicketGradeLimit);
                    break;

                case TradeSelectCardPopupType.Trade:
                    // For answering a trade, only the user's cards whose origin is in the trade's
                    // wish list qualify, and of those only tradable ones.
                    inventoryPlayers = CommonData.FindPlayersByPlayerOriginId(tradeInfo.wishPlayerOriginIds);
                    inventoryPlayers = inventoryPlayers.FindAll(p => p.tradable);
                    break;
            }
            var playerList = Find<Valvador.Data.DataHolder>("InventoryHeader/BottomFrame/TradeSelect");
            // Clears the selected-card display left over from an earlier opening.
            playerList.Data = null;

            var grades = new List<PlayerGrade>();
            // The grade filter follows the same split as the player list: NORMAL to SUPER_ELITE
            // are offered for Tticket, every other grade for Pticket.
            foreach (PlayerGrade grade in Enum.GetValues(typeof(PlayerGrade)))
            {
                switch (grade)
                {
                    case PlayerGrade.NORMAL:
                    case PlayerGrade.RARE:
                    case PlayerGrade.ELITE:
                    case PlayerGrade.SUPER_ELITE:
                        if (ticket == View.TradeTicketType.Tticket)
                            grades.Add(grade);
                        break;

                    default:
                        if (ticket == View.TradeTicketType.Pticket)
                            grades.Add(grade);
                        break;
                }
            }

            inventoryList.Init(inventoryPlayers, HRBall.DataModel.PlayerFilterType.All, null, null, true, true);
            inventoryList.AvailableFilterValues = PlayerFilter.CreateGradeFilter(grades.ToArray());
            inventoryList.OnSelectionChange = OnClickPlayer;

            // Disabled until OnClickPlayer sees at least one selection.
            Find<UIButton>("Frame/DecisionBtn").isEnabled = false;
            LableStyles.ButtonGrayed3(Find<UILabel>("Frame/DecisionBtn/Label"), false);
            Find<EffectManager>("Frame/DecisionBtn").Set(false);
        }

        private void OnSyncPlayers()
        {
            SetInfo();
        }

        private void OnClickDecision()
        {
            switch (type)
            {
                case TradeSelectCardPopupType.Register:
                    var popup = UIManager.Instance.Popup<TradeWantCardPopup>();
                    // Only the first selection is used; the button is enabled only when Selections
                    // is non-empty.
                    popup.Open(inventoryList.Selections[0]);
                    break;

                case TradeSelectCardPopupType.Trade:
                    var popup1 = UIManager.Instance.Popup<TradeConfirmPopup>();
                    popup1.Open(TradeConfirmPopupType.Trade, tradeInfo, inventoryList.Selections[0], tradePlayer);
                    break;
            }
            // Closes in either mode after the next popup has been opened.
            Close();
        }
        private void OnClickClose()
        {
            Close();
        }

        private void OnClickPlayer()
        {
            var playerList = Find<Valvador.Data.DataHolder>("InventoryHeader/BottomFrame/TradeSelect");
            // An empty selection clears the display to null instead of indexing Selections[0].
            playerList.Data = inventoryList.Selections.Count <= 0 ? null : inventoryList.Selections[0];
            NGUIUtils.IsEnabled(Find<UIButton>("Frame/DecisionBtn"),   inventoryList.Selections.Count > 0);
            LableStyles.ButtonGrayed3(Find<UILabel>("Frame/DecisionBtn/Label"), inventoryList.Selections.Count > 0);
            Find<EffectManager>("Frame/DecisionBtn").Set(inventoryList.Selections.Count > 0);
        }
    }
}
