/*
 * Shows a confirmation popup that compares two players side by side. Depending on the mode passed
 * to Open, it either spends a trade ticket to request a trade or sends a scout request. Open
 * stores the mode, the trade and both players in fields, then shows the layer and lays out the
 * buttons and player panels. The button handlers, wired in OnFirstShow, start coroutines that read
 * those same fields. Layout and request pick the ticket kind the same way: a seller player whose
 * origin grade is SUPER_ELITE or lower needs a NORMAL_TRADE_TICKET, and any higher grade needs a
 * PREMIUM_TRADE_TICKET. After a buy attempt the outcome is sent to the UI layers before the popup
 * closes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Valvador;
using Valvador.NGUI;
using HRBall.DataModel;
using HRBall.View;
using Valvador.Data;
using Valvador.Http;
using Valvador.UI;

namespace HRBall.Popup
{
    public class TradeConfirmPopup : NGUIPopup
    {
        /// <summary>
        /// The trade being answered. Its seller release ids decide the ticket kind and address the
        /// server request.
        /// </summary>
        private Trade tradeInfo;

        private Player myPlayer;

        private Player otherPlayer;

        /// <summary>
        /// Set in Open; decides which buttons InitPopup shows.
        /// </summary>
        private TradeConfirmPopupType type;

        /// <summary>
        /// Outcome of the latest buy request. OnClickBuyBtn resets it, PostTradeBuy sets it, and
        /// OnClickBuyBtn then passes it to the layers.
        /// </summary>
        private bool tradeSuccess = false;

		public TradeConfirmPopup()
        {

        }

        /// <summary>
		/// Open the TradeConfirmPopup.
		/// </summary>
        public PopupState Open(TradeConfirmPopupType type, Trade tradeInfo, Player myPlayer, Player otherPlayer)
        {
            SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey("SHOW_TRADE");
			
			// All four fields are set before ShowLayer and InitPopup, because InitPopup and the
			// later button coroutines read them.
			this.type = type;
            this.tradeInfo = tradeInfo;
            this.myPlayer = myPlayer;
            this.otherPlayer = otherPlayer;

            ShowLayer();
            InitPopup();
            return this.state;
        }

        protected override void OnFirstShow()
        {
            // Coroutines are started by name, so the string must match the method name exactly. A
            // rename compiles fine but leaves the button without its coroutine at run time.
            EventDelegate.Add(Find<UIButton>("BuyBtn").onClick, () => 
                    {
                        StartCoroutine("OnClickBuyBtn");
                    });
            
            EventDelegate.Add(Find<UIButton>("ScoutBtn").onClick, () => 
                    {
                        StartCoroutine("OnClickScoutBtn");
                    });
        }

        private void InitPopup()
        {
            // Each case sets the active state of Cancel, BuyBtn and ScoutBtn itself, so the layout
            // depends only on the current mode.
            switch(type)
            {
                case TradeConfirmPopupType.Trade:
                    Find("Cancel").SetActive(true);
                    Find("BuyBtn").SetActive(true);
                    Find("ScoutBtn").SetActive(false);

                    SetPlayerData(Find("Info/My"), myPlayer);
                    SetPlayerData(Find("Info/Other"), otherPlayer);

                    // The ticket kind follows the grade of the seller's player origin. For
                    // example, a SUPER_ELITE origin takes the normal ticket, and any grade above
                    // it takes the premium ticket.
                    var origin = CommonData.FindPlayerOrigin(tradeInfo.sellerReleasePlayerOriginId);
                    if(origin.grade <= PlayerGrade.SUPER_ELITE)
                    {
                        // Reads the ticket counts held by the current view, so that view must be a
                        // TradeView whose list has an entry for this ticket. With zero tickets the
                        // buy button is disabled, grayed and its effect turned off.
                        var amount = (UIManager.Instance.CurrentView as TradeView).ticketInfo.Find(p => p.tradeTicketEnum == "NORMAL_TRADE_TICKET").amount;
                        Find<EffectManager>("BuyBtn").Set(amount > 0);
                        Find<UIButton>("BuyBtn").IsEnabled(amount > 0);
                        Find<UILabel>("BuyBtn/Label").ButtonGrayed3(amount > 0);
                        // The button icon shows which ticket will be spent.
                        Find<UISprite>("BuyBtn/Sprite/Sprite").spriteName = "ticket_T";
                    }
                    else
                    {
                        var amount = (UIManager.Instance.CurrentView as TradeView).ticketInfo.Find(p => p.tradeTicketEnum == "PREMIUM_TRADE_TICKET").amount;
                        Find<EffectManager>("BuyBtn").Set(amount > 0);
                        Find<UIButton>("BuyBtn").IsEnabled(amount > 0);
                        Find<UILabel>("BuyBtn/Label").ButtonGrayed3(amount > 0);
                        Find<UISprite>("BuyBtn/Sprite/Sprite").spriteName = "ticket_p";
                    }

                    break;

                case TradeConfirmPopupType.Scout:
                    // Turns off the buy button's effect, which a Trade-mode opening may have
                    // switched on.
                    Find<EffectManager>("BuyBtn").Set(false);
                    Find("Cancel").SetActive(false);
                    Find("BuyBtn").SetActive(false);
                    Find("ScoutBtn").SetActive(true);

                    SetPlayerData(Find("Info/My"), myPlayer);
                    SetPlayerData(Find("Info/Other"), otherPlayer);

                    break;

            }
        }

        /// <summary>
        /// Fills one side of the comparison: card data, level as level/maxLevel (e.g. "12/30"),
        /// growth type, and five ability rows chosen by whether the player is a batter.
        /// </summary>
        private void SetPlayerData(GameObject go, Player player)
        {
            go.Find("Card").GetComponent<DataHolder>().Data = player;
            go.Find("Sprite/Level").GetComponent<UILabel>().text = player.level + "/" + player.maxLevel;
            go.Find("Sprite/GrowthType").GetComponent<UILabel>().text = player.growthType.ToLocalizedString();

            int abilityValue = 0;
            string abilityName = string.Empty;

            if(player.IsBatter)
            {
                // Batters use slots Ability_0 to Ability_4 for contact, power, eye, running and
                // fielding, and their row backgrounds get the blue sprites.
                for(int i = 0; i <= 4; i++)
                {                    
                    switch(i)
                    {
                        case 0:
                            abilityValue = player.currentAbility.contact;
                            abilityName = PlayerAbilityType.CONTACT.ToLocalizedString();
                            break;
                        case 1:
                            abilityValue = player.currentAbility.power;
                            abilityName = PlayerAbilityType.POWER.ToLocalizedString();
                            break;
                        case 2:
                            abilityValue = player.currentAbility.eye;
                            abilityName = PlayerAbilityType.EYE.ToLocalizedString();
                            break;
                        case 3:
                            abilityValue = player.currentAbility.running;
                            abilityName = PlayerAbilityType.RUNNING.ToLocalizedString();
                            break;
                        case 4:
                            abilityValue = player.currentAbility.fielding;
                            abilityName = PlayerAbilityType.FIELDING.ToLocalizedString();
                            break;
                    }
                    go.Find(string.Format("Ability_{0}/Sprite", i)).GetComponent<UISprite>().spriteName = player.IsBatter ? "table_blue_1" : "table_red_1";
                    go.Find(string.Format("Ability_{0}/Sprite1", i)).GetComponent<UISprite>().spriteName = player.IsBatter ? "table_blue_2" : "table_red_2";
                    go.Find(string.Format("Ability_{0}/Name", i)).GetComponent<UILabel>().text = abilityName;
                    go.Find(string.Format("Ability_{0}/Value", i)).GetComponent<UILabel>().text = abilityValue.ToString();
                }
            }
            else
            {
                // Pitcher abilities are numbered 5 to 9 in the switch and written to slot i - 5.
                // For example, i = 7 puts offspeed into Ability_2, so both kinds share the same
                // five rows.
                for(int i = 5; i <= 9; i++)
                {
                    switch (i)
                    {
                        case 5:
                            abilityValue = player.currentAbility.control;
                            abilityName = PlayerAbilityType.CONTROL.ToLocalizedString();
                            break;
                        case 6:
                            abilityValue = player.currentAbility.movement;
                            abilityName = PlayerAbilityType.MOVEMENT.ToLocalizedString();
                            break;
                        case 7:
                            abilityValue = player.currentAbility.offspeed;
                            abilityName = PlayerAbilityType.OFFSPEED.ToLocalizedString();
                            break;
                        case 8:
                            abilityValue = player.currentAbility.mental;
                            abilityName = PlayerAbilityType.MENTAL.ToLocalizedString();
                            break;
                        case 9:
                            abilityValue = player.currentAbility.stamina;
                            abilityName = PlayerAbilityType.STAMINA.ToLocalizedString();
                            break;
                    }
                    go.Find(string.Format("Ability_{0}/Name", (i - 5))).GetComponent<UILabel>().text = abilityName;
                    go.Find(string.Format("Ability_{0}/Value", (i - 5))).GetComponent<UILabel>().text = abilityValue.ToString();
                }
            }
        }		
        /// <summary>
        /// Resets the outcome and waits for the whole request coroutine. It then sends tradeSuccess
        /// to the layers through OnSyncTradeShopList and closes. DontRequireReceiver means a layer
        /// without that handler is not treated as an error.
        /// </summary>
        private IEnumerator OnClickBuyBtn()
        {
            this.tradeSuccess = false;

            yield return StartCoroutine("PostTradeBuy");
            UIManager.Instance.SendMessageToLayers("OnSyncTradeShopList", this.tradeSuccess, SendMessageOptions.DontRequireReceiver);
            this.Close();
        }

        /// <summary>
        /// For a player trade.
        /// </summary>
        private IEnumerator PostTradeBuy()
        {
            // The finally block clears the loading indicator whether the coroutine runs to its end
            // or stops early.
            try
            {
                //Param
                TradeWishParam param = new TradeWishParam();
                param.wisherReleaseData = new WisherReleaseData();				
                // Repeats InitPopup's grade and ticket check, so the request pays with the ticket
                // the button showed. The release data is filled only when that ticket's count is
                // above zero.
                List<TradeTicket> ticketInfos = (UIManager.Instance.CurrentView as TradeView).ticketInfo;
                var origin = CommonData.FindPlayerOrigin(tradeInfo.sellerReleasePlayerOriginId);
                if(origin.grade <= PlayerGrade.SUPER_ELITE)
                {
                    int amount = ticketInfos.Find(p => p.tradeTicketEnum == "NORMAL_TRADE_TICKET").amount;
                    if (amount > 0)
                    {
                        param.wisherReleaseData.releasePlayerId = myPlayer.id;
                        param.wisherReleaseData.paidTradeMoneyEnum = TradePaymentType.TRADE_TICKET;
                        // One ticket is paid per trade request.
                        param.wisherReleaseData.paidTradeMoney = 1;
                        param.wisherReleaseData.tradeTicketEnum = "NORMAL_TRADE_TICKET";
                    }
                }
                else
                {
                    int amount = ticketInfos.Find(p => p.tradeTicketEnum == "PREMIUM_TRADE_TICKET").amount;
                    if (amount > 0)
                    {
                        param.wisherReleaseData.releasePlayerId = myPlayer.id;
                        param.wisherReleaseData.paidTradeMoneyEnum = TradePaymentType.TRADE_TICKET;
                        param.wisherReleaseData.paidTradeMoney = 1;
                        param.wisherReleaseData.tradeTicketEnum = "PREMIUM_TRADE_TICKET";
                    }
                }

                //HttpResponse
                Loading = true;
                // The using block disposes the request only after its Send coroutine has finished.
                using (HttpRequest req = HttpApi.Call("PostTradeWish", "sellerReleaseId", tradeInfo.sellerReleasePlayerId, "param", param))
                {
                    yield return StartCoroutine(req.Send());
                }

                // Reached only once Send has completed; any exit before this point leaves
                // tradeSuccess false for OnClickBuyBtn.
                tradeSuccess = true;
            }
            finally
            {
                Loading = false;
            }
        }

        /// <summary>
        /// Sends a scout request that offers myPlayer, paid with the SCOUT ticket kind. Unlike the
        /// buy path, it notifies no layers, and it closes the popup from its finally block whatever
        /// the request's outcome.
        /// </summary>
        private IEnumerator OnClickScoutBtn()
        {
            try
            {
                //Param
                TradeScoutParam param = new TradeScoutParam();
                param.wisherReleaseData = new WisherReleaseData();
                param.wisherReleaseData.releasePlayerId = myPlayer.id;
                param.wisherReleaseData.paidTradeMoneyEnum = TradePaymentType.TRADE_TICKET;
                List<TradeTicket> ticketlist = new List<TradeTicket>();
                ticketlist.Add(CommonData.ticketInfo.Find(p => p.tradeTicketEnum == "SCOUT"));
                param.wisherReleaseData.tradeTicketEnum = "SCOUT";

                //HttpResponse
                Loading = true;
                using (HttpRequest req = HttpApi.Call("PostTradeScout", "sellerReleaseId", tradeInfo.sellerReleasePlayerId, "param", param))
                {
                    yield return StartCoroutine(req.Send());
                }
            }
            finally
            {
                Loading = false;
                Close();
            }
        }
    }
}
