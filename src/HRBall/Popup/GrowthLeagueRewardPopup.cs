/*
 * Shows a set of face-down player cards, flips them, lets the user pick one and claims it as a
 * growth league reward. Open stores the candidate origin ids, shows the layer and starts
 * CardAnimation, which shows grade-specific card backs with colliders off, waits one second and
 * plays the attached Animation; OpenCard turns the cards face up and re-enables clicks. Clicking a
 * card toggles the shared selection and the reward button's state. The reward button posts the
 * selected origin id, adds the returned player to CommonData.players and closes once the big-card
 * popup is closed.
 */
namespace HRBall.Popup
{
    using UnityEngine;
	using System.Collections;
    using System.Collections.Generic;
    using Valvador.UI;
	using Valvador.Data;
	using HRBall.DataModel;
	using HRBall.Components;
    using Valvador.Resource;
	using Valvador.NGUI;
	using Valvador.Http;

	public class GrowthLeagueRewardPopup : NGUIPopup
    {
        /// <summary>
        /// Origin of the currently selected card, or null when nothing is selected; the reward
        /// button is enabled only while this is set.
        /// </summary>
        private PlayerOrigin selectPlayerOrigin;
		
		private List<long> originPlayers;
		
		/// <summary>
		/// The ids are stored before ShowLayer because OnFirstShow and OnShow both iterate
		/// originPlayers; card N in the hierarchy corresponds to index N-1.
		/// </summary>
		public PopupState Open(List<long> originPlayers)
        {
			SoundManager.Instance.PlaySoundByKey("SHOW_GROWTH_REWARD");
            this.originPlayers = originPlayers;				
			
			ShowLayer();
			
			StartCoroutine("CardAnimation");
			
            return state;
        }
        
        protected override void OnFirstShow()
        {
			// The selection is read when the click happens, not when the handler is registered.
			EventDelegate.Add(Find<UIButton>("RewardBtn").onClick, delegate(){
				OnClickRewardBtn(selectPlayerOrigin.playerOriginId);
			});		

            for (int i = 0; i < originPlayers.Count; i++)
            {
				// Each card gets two separate listeners, one carrying the click handler and one
				// carrying the long-press handler.
				Find<DataEventSource>("Select/PlayerCard{0}", i + 1).OnEvent.Add(new DataEvents{
                    OnClick = OnClickPlayerCard
                });
				Find<DataEventSource>("Select/PlayerCard{0}", i + 1).OnEvent.Add(new DataEvents{
                    OnLongPress = OnLongPressPlayerCard
                });
            }
        }
        
        protected override void OnShow()
        {
			// Every show starts with the reward button disabled, greyed and without its effect,
			// matching an empty selection.
			NGUIUtils.IsEnabled(Find<UIButton>("RewardBtn"), false);
			LableStyles.ButtonGrayed4(Find<UILabel>("RewardBtn/Label"), false);
			Find<EffectManager>("RewardBtn").Set(false);

            for (int i = 0; i < originPlayers.Count; i++)
            {
                Find<DataHolder>("Select/PlayerCard{0}", i + 1).Data = CommonData.FindPlayerOrigin(originPlayers[i]);
            }
        }

		IEnumerator CardAnimation()
		{
			//카드 셋팅
			for (int i = 0; i < originPlayers.Count; i++)
			{
				Find("Select/PlayerCard{0}/Front", i + 1).SetActive(false);
				Find("Select/PlayerCard{0}/Back", i + 1).SetActive(true);	
				Find<BoxCollider>("Select/PlayerCard{0}", i + 1).enabled = false;
				// The back texture is picked per card from the lower-cased grade code of that
				// card's origin.
				Find<UITexture>("Select/PlayerCard{0}/Back", i + 1).mainTexture = ResourceLoader.Instance.LoadFrom<Texture>("common", string.Format("CardBack_{0}", PlayerGradeUtils.GetCode(CommonData.FindPlayerOrigin(originPlayers[i]).grade).ToLower()));		
			}

			yield return new WaitForSeconds(1.0f);

			GetComponent<Animation>().Play();
		}

		/// <summary>
		/// Colliders were disabled in CardAnimation, so cards only become clickable once this turns
		/// them face up.
		/// </summary>
		public void OpenCard()
		{
			for (int i = 0; i < originPlayers.Count; i++)
			{
				Find("Select/PlayerCard{0}/Front", i + 1).SetActive(true);
				Find("Select/PlayerCard{0}/Back", i + 1).SetActive(false);
				Find<BoxCollider>("Select/PlayerCard{0}", i + 1).enabled = true;
			}			
		}

        private void OnClickPlayerCard(DataEventSource source)
        {
            PlayerOrigin origin = (source as DataHolder).Data as PlayerOrigin;
            // Clicking the selected card again clears the selection; clicking a different card
            // selects it instead.
            selectPlayerOrigin = (selectPlayerOrigin != origin) ? origin : null;

            for (int i = 0; i < originPlayers.Count; i++)
            {
				// Only the clicked card is marked selected, and none are marked after a deselect.
				Find("Select/PlayerCard{0}/Front", i + 1).GetComponentInChildren<PlayerRenderer>().Selected = 
						(selectPlayerOrigin != null && origin == Find<DataHolder>("Select/PlayerCard{0}", i + 1).Data as PlayerOrigin);
            }
			
			Find<EffectManager>("RewardBtn").Set((selectPlayerOrigin == null) ? false : true);
			NGUIUtils.IsEnabled(Find<UIButton>("RewardBtn"), (selectPlayerOrigin == null) ? false : true );
			LableStyles.ButtonGrayed4(Find<UILabel>("RewardBtn/Label"), (selectPlayerOrigin == null) ? false : true );
        }
        
        private void OnLongPressPlayerCard(DataEventSource source)
        {
            UIManager.Instance.Popup<PlayerBigCardPopup>().Open((source as DataHolder).Data as PlayerOrigin);
        }
		
        void OnClickRewardBtn(long playerOriginId)
        {
            StartCoroutine(PostGrowthLeagueReward(playerOriginId));
        }
        
        /// <summary>
        /// The selected origin id is sent as the request parameter, and the server's result
        /// supplies the new player.
        /// </summary>
        IEnumerator PostGrowthLeagueReward(long playerOriginId)
        {
            try
            {
                using (var api = HttpApi.Call("PostGrowthLeagueReward", "playerOriginId", playerOriginId))
                {
                    yield return api.Send();
                    var growthLeagueRewardResult = api.DictPrm<GrowthLeagueRewardResult>("growthLeagueRewardResult");
			
                    CommonData.players.Add(growthLeagueRewardResult.player);
			
                    PopupState p = UIManager.Instance.Popup<PlayerBigCardPopup>().Open(growthLeagueRewardResult.player);
                    // This popup closes only after the big-card view of the new player has been
                    // closed.
                    p.OnClosed = delegate(PopupState state) 
                    { 
                        Close(); 
                    };
                }
            }
            finally
            {
                // Loading is cleared in the finally, however the request block exits.
                Loading = false;
            }
        }

    }	
}
