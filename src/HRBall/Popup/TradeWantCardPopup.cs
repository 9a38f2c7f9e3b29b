/*
 * Lets the user choose the player origins they want in exchange for a card they offer, shows the
 * choices in four slots and builds a Trade from them. Open stores the offered player, resets
 * inventoryPlayers, shows the layer and calls InitPopup. InitPopup wires the buttons, fills the
 * list with origins of the offered card's grade and initialises it. List selection changes reach
 * OnClickPlayer, which mirrors them into wantList and redraws the slots with SetWantList.
 * OnClickDecision turns wantList into a Trade and opens TradeRegisterPopup.
 */
using HRBall.Components;
using HRBall.DataModel;
using Valvador;
using Valvador.NGUI;
using Valvador.UI;
using System.Collections.Generic;
using UnityEngine;
using System;
using HRBall;

namespace HRBall.Popup
{
    public class TradeWantCardPopup : NGUIPopup
    {
        [SerializeField] private PlayerOriginCardList inventoryList;

        public PopupState Open(Player tradePlayer)
        {
            SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey("SHOW_TRADE");
            this.tradePlayer = tradePlayer;
            // A new list on each Open, because SetInventoryPlayers appends to it rather than
            // replacing it.
            inventoryPlayers = new List<PlayerOrigin>();
            ShowLayer();
            InitPopup();

            return state;
        }

        private void InitPopup()
        {
            EventDelegate.Add(Find<UIButton>("DecisionBtn").onClick, OnClickDecision);
            // Starts disabled; OnClickPlayer enables it once something is selected.
            Find<UIButton>("DecisionBtn").isEnabled = false;
            Find<EffectManager>("DecisionBtn").Set(false);

            LableStyles.ButtonGrayed3(Find<UILabel>("DecisionBtn/Label"), inventoryList.Selections.Count > 0);

            for (var i = 0; i < maxSelectCount; i++)
            {
                // Each remove button is bound by method name to OnClickRemove with its slot index
                // as the argument, so the button in Card_2 calls OnClickRemove(2).
                var remove = new EventDelegate(this, "OnClickRemove");
                remove.parameters[0] = new EventDelegate.Parameter();
                remove.parameters[0].value = i;
                EventDelegate.Add(Find<UIButton>(string.Format("WantCard/Card_{0}/RemoveBtn", i)).onClick, remove);
            }
            // Only the offered card's grade is offered as a filter value.
            var filter = PlayerFilter.CreateGradeFilter(tradePlayer.PlayerOrigin.grade);

            SetInventoryPlayers();

            inventoryList.Init(inventoryPlayers, HRBall.DataModel.PlayerFilterType.All, null, null, true, true);
            inventoryList.AvailableFilterValues = filter;

            inventoryList.OnSelectionChange = OnClickPlayer;
            // Starts with no selection before SetWantList draws the slots from wantList.
            inventoryList.ClearSelection();
            SetWantList();
        }

        /// <summary>
        /// Number of want slots drawn and of remove buttons wired, and the maximum shown in the
        /// selection counter.
        /// </summary>
        private int maxSelectCount = 4;

        private void SetWantList()
        {
            for (var i = 0; i < maxSelectCount; i++)
            {
                // Slot i shows wantList[i] with its remove button; slots past the end of wantList
                // show the empty back instead. With 2 wanted cards, slots 0 and 1 are filled and
                // slots 2 and 3 are empty.
                if (i < wantList.Count)
                {
                    Find("WantCard/Card_{0}", i).GetComponent<PlayerCardSlot>().OnDataChange(wantList[i]);
                    Find("WantCard/Card_{0}/RemoveBtn", i).SetActive(true);
                    Find("WantCard/Card_{0}/Back", i).SetActive(false);
                }
                else
                {
                    Find("WantCard/Card_{0}", i).GetComponent<PlayerCardSlot>().OnDataChange(null);
                    Find("WantCard/Card_{0}/RemoveBtn", i).SetActive(false);
                    Find("WantCard/Card_{0}/Back", i).SetActive(true);
                }
                // The slot's click sound is switched off on every redraw.
                var playSound = Find("WantCard/Card_{0}/Slot", i).GetComponentInChildren<CustomPlaySound>();
                playSound.enabled = false;
            }

            Find<UILabel>("InventroyHeader/ListCount").text = string.Format(Localization.Get("trade_popup_exchangeCard_text03"), inventoryPlayers.Count);
            // The counter shows the list's selection count over maxSelectCount, for example 2
            // selected gives "(2/4)"; the bracket codes are NGUI colour tags.
            Find<UILabel>("SelectCount").text = string.Format("[00B0FFFF]{0}([-]{1}[00B0FFFF]/{2})", Localization.Get("trade_popup_exchangeCard_text02"), inventoryList.Selections.Count, maxSelectCount);
        }

        private Player          tradePlayer;
        private List<PlayerOrigin> wantList = new List<PlayerOrigin>();
        private List<PlayerOrigin> inventoryPlayers = new List<PlayerOrigin>();

        private void SetInventoryPlayers()
        {
            foreach (var item in CommonData.playerOrigins)
                inventoryPlayers.Add(item.Value);

            // Keeps only origins of exactly the offered card's grade that are not anonymous.
            inventoryPlayers = inventoryPlayers.FindAll(p => p.grade == tradePlayer.PlayerOrigin.grade && !p.IsAnonymous);
        }


        private void OnClickDecision()
        {
            // Does nothing while no card is wanted.
            if (wantList.Count > 0)
            {
                var trade = new Trade();
                trade.sellerReleasePlayerId          = tradePlayer.id;
                trade.sellerReleasePlayerOriginId    = tradePlayer.playerOriginId;
                trade.sellerTeamName                 = tradePlayer.DisplayName;
                // Wish ids are copied in wantList order, one per slot.
                trade.wishPlayerOriginIds            = new long[wantList.Count];
                for (var i = 0; i < wantList.Count; i++)
                    trade.wishPlayerOriginIds[i] = wantList[i].playerOriginId;

                var popup = UIManager.Instance.Popup<TradeRegisterPopup>();
                popup.Open(trade, TradeRegisterPopupType.Register);
                // Closes only after a trade was built and the register popup opened.
                Close();
            }
        }

        private void OnClickRemove(int index)
        {
            // Clears that card's selection in the list instead of editing wantList; wantList only
            // changes in OnClickPlayer.
            inventoryList.ClearSelection(wantList[index]);
        }

        private void OnClickPlayer()
        {
            NGUIUtils.IsEnabled(Find<UIButton>("DecisionBtn"), inventoryList.Selections.Count > 0);
            Find<EffectManager>("DecisionBtn").Set(inventoryList.Selections.Count > 0);
            LableStyles.ButtonGrayed3(Find<UILabel>("DecisionBtn/Label"), inventoryList.Selections.Count > 0);

            // An empty selection empties wantList, so every slot redraws as empty.
            if (inventoryList.Selections.Count > 0)
            {
                wantList = inventoryList.Selections;
            }
            else
            {
                wantList.Clear();
            }
            SetWantList();
        }
    }
}
