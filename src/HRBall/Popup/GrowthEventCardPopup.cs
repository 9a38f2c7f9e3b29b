/*
 * Shows the event card drawn after a growth league game and leads on to the experience details.
 * Open stores the game result and lineup, clears the pick flag, fills the face-up card through
 * SetInfo and shows the layer. OnFirstShow wires the four face-down cards, each passing its own
 * index to OnClickSelect, and the Next button. A pick plays an animator state, then
 * EffectAnimaionEnd and TweenEnd_Grade reveal the grade and enable Next. The outcome comes from
 * gameResult alone; the picked index only chooses which animation plays.
 */
using System;
using HRBall.DataModel;
using Valvador;
using Valvador.NGUI;
using Valvador.Resource;
using Valvador.UI;
using UnityEngine;

namespace HRBall.Popup
{
    public class GrowthEventCardPopup : NGUIPopup
    {
        /// <summary>
        /// Fetched from this object in Open, on the first call only, and used in OnClickSelect to
        /// play the pick animation.
        /// </summary>
        private Animator anim;

        /// <summary>
        /// The card's effect code, set in SetInfo. It builds the grade texture name in lower case
        /// and the sound key as it stands. Open does not clear it, so a card with no data keeps the
        /// value from an earlier open.
        /// </summary>
        private string resultState = string.Empty;

        private GrowthLeagueGameResult gameResult;
        private IngameLineup lineup;

        private bool bSelected;

        public PopupState Open(GrowthLeagueGameResult gameResult, IngameLineup lineup)
        {
            if (anim == null)
            {
                anim = GetComponent<Animator>();
            }

            this.gameResult = gameResult;
            this.lineup = lineup;
            bSelected = false;

            SetInfo();
            ShowLayer();

            return state;
        }

        protected override void OnFirstShow()
        {
            base.OnFirstShow();

            Find<UITexture>("Frame/Bg").mainTexture = SingletonMonoBehaviour<ResourceLoader>.Instance.LoadFrom<Texture>("background", "com_bg_004");
            Find<UITexture>("Result/Card").mainTexture = SingletonMonoBehaviour<ResourceLoader>.Instance.LoadFrom<Texture>("game", "img_eventcard_front");
            for (int i = 0; i < 4; i++)
            {
                // NGUI calls the method by this string name, so renaming OnClickSelect breaks
                // every card without a compile error. The index goes in as the single parameter.
                EventDelegate evt = new EventDelegate(this, "OnClickSelect");
                evt.parameters[0] = new EventDelegate.Parameter();
                evt.parameters[0].value = i;
                EventDelegate.Add(Find<UIButton>("Select/Card_{0}", i).onClick, evt);
                Find<UITexture>("Select/Card_{0}", i).mainTexture = SingletonMonoBehaviour<ResourceLoader>.Instance.LoadFrom<Texture>("game", "img_eventcard_back");
            }
            EventDelegate.Add(Find<UIButton>("Result/NextBtn").onClick, new EventDelegate.Callback(OnClickNext));
        }

        protected override void OnShow()
        {
            // Next stays disabled on every show until TweenEnd_Grade enables it after the grade
            // reveal.
            Find<UIButton>("Result/NextBtn").isEnabled = false;
        }

        private void SetInfo()
        {
            // If no card data exists, no label, icon or effect is set.
            EventCardProperty data = I18nUtils.GetEventCardData(gameResult.eventCard);
            if (data != null)
            {
                resultState = data.effect;
                Find<UILabel>("Result/Card/Info/Name").text = data.name;
                Texture texture = SingletonMonoBehaviour<ResourceLoader>.Instance.LoadFrom<Texture>("game", data.resource);
                Find<UITexture>("Result/Card/Info/Icon").mainTexture = texture;
                // Cards 301 and 311 name a lineup slot. For batters and starters the slot text
                // fills the description's format placeholder. For other pitchers it is put in
                // front of the description instead.
                if (gameResult.eventCard == 301 || gameResult.eventCard == 311)
                {
                    string order = string.Empty;
                    string description = string.Empty;
                    if (gameResult.lineupOrder.IsBatter())
                    {
                        // For example, with order 3 the localized batting-lineup pattern gets 3
                        // and the result fills the card's placeholder.
                        order = string.Format(Localization.Get("common_postion_battingLineup"), gameResult.lineupOrder.GetOrder());
                        description = string.Format(data.description, order);
                        Find<UILabel>("Result/Card/Info/Descrition").text = description;
                    }
                    else if (gameResult.lineupOrder.IsStarter())
                    {
                        order = string.Format(Localization.Get("common_position_pitcher_startingOrder"), gameResult.lineupOrder.GetOrder());
                        description = string.Format(data.description, order);
                        Find<UILabel>("Result/Card/Info/Descrition").text = description;
                    }
                    else
                    {
                        // Only the closer and the three reliever slots have a name. Any other
                        // order leaves order empty, so the plain description shows.
                        switch (gameResult.lineupOrder)
                        {
                            case LineupOrder.CL:
                                order = Localization.Get("common_position_pitcher_closing");
                                break;
                            case LineupOrder.RELIEF_3:
                                order = Localization.Get("common_position_pitcher_reliever01");
                                break;
                            case LineupOrder.RELIEF_2:
                                order = Localization.Get("common_position_pitcher_reliever02");
                                break;
                            case LineupOrder.RELIEF_1:
                                order = Localization.Get("common_position_pitcher_reliever03");
                                break;
                        }
                        Find<UILabel>("Result/Card/Info/Descrition").text = order + data.description;
                    }
                }
                else
                {
                    Find<UILabel>("Result/Card/Info/Descrition").text = data.description;
                }
            }
        }

        private void OnClickSelect(int idx)
        {
            // Only the first pick counts; later clicks are ignored until the popup is opened
            // again, because only Open resets bSelected.
            if (bSelected)
            {
                return;
            }

            bSelected = true;
            // Index 2 plays the state "EventCard_2" from its start on layer 0.
            string stateName = string.Format("EventCard_{0}", idx);
            anim.Play(stateName, 0, 0.0f);

            for (int i = 0; i < 4; i++)
            {
                // Clears the highlight on every card, then lights only the "Select" child of the
                // picked one.
                Find<EffectManager>("Select/Card_{0}", i).Set(false);
            }
            Find<EffectManager>("Select/Card_{0}/Select", idx).Set(true);
        }

        private void OnClickNext()
        {
            // The player comes from the lineup so beforeLevel is the level held during the game.
            // The details popup gets the CommonData record for the same id.
            IngamePlayer player = lineup.FindPlayer(gameResult.playerExpDataAfterGame.playerId);
            ExpDeailInfo expInfo = new ExpDeailInfo();
            expInfo.beforeLevel = player.level;
            expInfo.data = gameResult.playerExpDataAfterGame;
            expInfo.player = CommonData.FindPlayer(player.playerId);
            UIManager.Instance.Popup<InGameExpDetailPopup>().Open(expInfo);
            base.Close();
        }

        public void EffectAnimaionEnd()
        {
            // An effect of "Abc" loads "eventcard_txt_abc". MakePixelPerfect then sizes the widget
            // to the loaded texture before the tween plays.
            Find<UITexture>("Result/Card/Info/Grade").mainTexture = SingletonMonoBehaviour<ResourceLoader>.Instance.LoadFrom<Texture>("game", string.Format("eventcard_txt_{0}", resultState.ToLower()));
            Find<UITexture>("Result/Card/Info/Grade").MakePixelPerfect();
            Find<UITweener>("Result/Card/Info/Grade").Play(true);
        }

        public void TweenEnd_Grade(UITweener tweener)
        {
            // The key uses the effect unchanged, so "Abc" gives "GROWTH_EVENT_CARD_Abc". Enabling
            // Next here is the only way the player can move on.
            SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey("GROWTH_EVENT_CARD_" + resultState);
            Find("Result/Touch").SetActive(true);
            Find<UIButton>("Result/NextBtn").isEnabled = true;
        }
    }
}
