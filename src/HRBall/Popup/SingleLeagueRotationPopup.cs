/*
 * Shows the five-slot starting pitcher rotation of a single league game and lets the player change
 * the starter. Open copies the rotation list, the current starter and the game id, then DrawPlayer
 * fills each slot. The change buttons are wired once in OnFirstShow and read their slot's record
 * only when tapped. OnSyncPlayers sends a GET for the stored game id and parses the response as a
 * game overview, with the loading state shown while the request runs.
 */
using UnityEngine;
using Valvador.Data;
using Valvador.NGUI;
using Valvador.UI;
using System.Collections;
using Valvador.Http;
using HRBall.DataModel;
using System.Collections.Generic;

namespace HRBall.Popup {
	public class SingleLeagueRotationPopup : NGUIPopup {

		List<StartPitcherRotation> startPitcherRotations;
		LineupOrder thisStartPitcher;
		long gameId;

		/// <summary>
		///ポップアップを表示する
		/// </summary>
		public PopupState Open(SingleLeagueGameOverview singleLeagueGameOverview, long gameId) {
			startPitcherRotations = singleLeagueGameOverview.startPitcherRotations;
			thisStartPitcher = singleLeagueGameOverview.thisStartPitcher;
			this.gameId = gameId;
			ShowPopup();
			// DrawPlayer runs only after the fields are stored, because it reads all three.
			DrawPlayer();

			return state;
		}

		protected override void OnFirstShow() {
			for (int j = 0; j < 5; j++) {
				// The slot is copied into a local per iteration, so each lambda keeps its own
				// slot rather than the shared loop variable; its record is read at tap time, from
				// the overview of the latest Open.
				int slot = j;

				EventDelegate.Add(Find<UIButton>("{0}/ChangeBtn", j + 1).onClick, () => {
					OnClickChangeBtn(startPitcherRotations[slot]);
				});
			}
		}

		void OnClickChangeBtn(StartPitcherRotation startPitcherRotation) {
			// The tapped slot's lineup order becomes the marked starter before the substitution
			// popup opens, though the On markers change only when DrawPlayer next runs.
			thisStartPitcher = startPitcherRotation.lineupOrder;
			LineupSubstitutionPopup.Open(startPitcherRotation.lineupOrder);
		}

		void OnSyncPlayers() {
			StartCoroutine(GetReadyPopupData(gameId));
		}


		void DrawPlayer() {
			// Exactly five slots are read, so startPitcherRotations needs at least five entries or
			// indexing throws.
			for (int i = 0; i < 5; i++) {
				Find<DataHolder>("{0}/Slot", i + 1).Data = CommonData.FindPlayer(startPitcherRotations[i].playerId);
				// The On marker appears on each slot whose lineup order equals the current
				// starter.
				Find("{0}/On", i + 1).SetActive(startPitcherRotations[i].lineupOrder == thisStartPitcher);
				// The Off badge appears only when the pitcher still has bench games left, for
				// example 2 shows the badge with the count 2 and 0 hides it.
				Find("{0}/Off", i + 1).SetActive(startPitcherRotations[i].remainGameCountOnBench > 0);
				Find<UILabel>("{0}/Off/Label", i + 1).text = string.Format(Localization.Get("startingRotation_popup_text02"), startPitcherRotations[i].remainGameCountOnBench);
				Find<UILabel>("{0}/Label", i + 1).text = string.Format(Localization.Get("startingRotation_popup_text01"), i + 1);
			}
		}

		IEnumerator GetReadyPopupData(long gameId) {
			Loading = true;
			try {
				using (var req = HttpApi.Request("GET", "/single_leagues/" + gameId + "/ranks")) {
					SingleLeagueGameOverview singleLeagueGameOverview
						= new SingleLeagueGameOverview();

					var res = req;
					yield return res.Send();
					if (res.IsSuccess) {
						singleLeagueGameOverview = res.ResponseJson<SingleLeagueGameOverview>();
					}

					yield return res;
				}
			}
			finally {
				Loading = false;
			}
		}
	}
}
