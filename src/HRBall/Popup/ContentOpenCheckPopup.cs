/*
 * Shows which content is still locked and sends the player to where it can be unlocked. Open
 * stores the content's config and the full config list, fills the labels for that content type,
 * then shows the popup. The move button normally opens the single league view and closes with OK.
 * For TRADE it first checks the config list: if TEAM_FACILITY is still locked, the popup
 * re-renders in place for that content instead of navigating.
 */
using Valvador.NGUI;
using Valvador.UI;
using HRBall.DataModel;
using System.Collections.Generic;
using HRBall.View;

namespace HRBall.Popup
{
	public class ContentOpenCheckPopup : NGUIPopup
	{
		/// <summary>
		/// The config being shown. OnClickMoveBtn can rewrite its contentType, so the caller's
		/// object changes too.
		/// </summary>
		private UserContentAuthConfig config;
		/// <summary>
		/// Every content config, searched by IsContentsOpened to decide where the TRADE button
		/// leads.
		/// </summary>
		private List<UserContentAuthConfig> configList;

		/// <summary>
		/// Both arguments must be non-null. RenderPopup reads config at once, and OnClickMoveBtn
		/// searches configList later.
		/// </summary>
		public PopupState Open(UserContentAuthConfig config,List<UserContentAuthConfig> configList)
		{
			this.config = config;
			this.configList = configList;
			RenderPopup ();

			return ShowPopup ();
		}

		void RenderPopup ()
		{
			// Each case sets the description from the shared text01 template plus a type-specific
			// completion key. All cases except TRADE point to the single league. An unlisted type
			// sets no labels and leaves whatever text they held before.
			switch (config.contentType) {
			case "GROWTH_LEAGUE":
				Find<UILabel> ("Frame/Desc").Text (Localization.Get ("unlock_popup_text01"),
					Localization.Get ("unlock_complete_text05"));
				Find<UILabel> ("Frame/Target").text = Localization.Get("unlock_popup_text02");
				Find<UILabel> ("Frame/MoveBtn/Label").text = Localization.Get ("unlock_button_toSingleLeague");
				break;
			case "RANKING":
				Find<UILabel> ("Frame/Desc").Text (Localization.Get ("unlock_popup_text01"),
					Localization.Get ("unlock_complete_text06"));
				Find<UILabel> ("Frame/Target").text = Localization.Get("unlock_popup_text02");
				Find<UILabel> ("Frame/MoveBtn/Label").text = Localization.Get ("unlock_button_toSingleLeague");
				break;
			case "MINI_GAME":
				Find<UILabel> ("Frame/Desc").Text (Localization.Get ("unlock_popup_text01"),
					Localization.Get ("unlock_complete_text02"));
				Find<UILabel> ("Frame/Target").text = Localization.Get("unlock_popup_text02");
				Find<UILabel> ("Frame/MoveBtn/Label").text = Localization.Get ("unlock_button_toSingleLeague");
				break;
			case "TEAM_FACILITY":
				Find<UILabel> ("Frame/Desc").Text (Localization.Get ("unlock_popup_text01"),
					Localization.Get ("unlock_complete_text03"));
				Find<UILabel> ("Frame/Target").text = Localization.Get("unlock_popup_text02");
				Find<UILabel> ("Frame/MoveBtn/Label").text = Localization.Get ("unlock_button_toSingleLeague");
				break;
			case "TRADE":
				Find<UILabel> ("Frame/Desc").Text (Localization.Get ("unlock_popup_text01"),
					Localization.Get ("unlock_complete_text04"));
				// TRADE is the one case that points at team facilities, with its own target text
				// and button label.
				Find<UILabel> ("Frame/Target").text = Localization.Get("unlock_popup_text03");
				Find<UILabel> ("Frame/MoveBtn/Label").text = Localization.Get ("unlock_button_toTeamFacility");
				break;
			case "SCENARIO_EVENT":
				Find<UILabel> ("Frame/Desc").Text (Localization.Get ("unlock_popup_text01"),
					Localization.Get ("unlock_complete_text07"));
				Find<UILabel> ("Frame/Target").text = Localization.Get("unlock_popup_text02");
				Find<UILabel> ("Frame/MoveBtn/Label").text = Localization.Get ("unlock_button_toSingleLeague");
				break;
			}
		}

		public void OnClickMoveBtn ()
		{
			// For TRADE, a locked TEAM_FACILITY turns this same popup into the TEAM_FACILITY
			// prompt and returns without a result, so the popup stays open. Once it is opened, the
			// team facilities view is shown instead.
			if (config.contentType == "TRADE") {
				if (!IsContentsOpened ("TEAM_FACILITY")) {
					config.contentType = "TEAM_FACILITY";
					RenderPopup ();
					return;
				} else {
					TeamFacilitiesMyView.ShowMyView ();
				}
			} else { 
				UIManager.Instance.View<SingleLeagueView> ().Show ();
			}
			// Reached only after navigating; the re-render branch returns before this line.
			OnResult (PopupResults.OK);
		}

		private bool IsContentsOpened (string contentName)
		{
			// Takes the first entry with a matching contentType. A missing entry counts as not
			// opened.
			var data = configList.Find (p => p.contentType == contentName);

			if (data == null) {
				return false;
			}

			return data.opened;
		}
	}
}
