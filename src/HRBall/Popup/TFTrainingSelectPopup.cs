/*
 * A popup lets the player pick one card from a filtered inventory list and send it to the server
 * in one of three modes: veteran registration, veteran change, or a training-center entry. Open
 * stores the mode, the player id and the veteran flag, and InitPopup builds the candidate list and
 * resets the selection widgets before the popup is shown. OnClickPlayer mirrors the first selected
 * card into the bottom frame and gates the decision button. The decision button starts the
 * coroutine for the mode, and that coroutine sets the chosen id as the result and reports OK only
 * when the request succeeds.
 */
using Valvador;
using Valvador.Data;
using Valvador.Http;
using Valvador.NGUI;
using Valvador.Resource;
using Valvador.UI;
using HRBall.Components;
using HRBall.DataModel;
using HRBall.View;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace HRBall.Popup
{
	public class TFTrainingSelectPopup : NGUIPopup
	{
		[SerializeField]
		private PlayerCardList inventoryList;

		private List<Player> inventoryPlayers = new List<Player> ();

		/// <summary>
		/// Set only in Change mode and sent as the first id of the change request; other modes
		/// leave it untouched, so it keeps any earlier value.
		/// </summary>
		private long currentPlayerId;

		/// <summary>
		/// Set only in Training mode and sent as the friendUserId parameter of the training
		/// request.
		/// </summary>
		private long friendPlayerId;

		private bool isVeteran;

		/// <summary>
		/// Max matches no case in InitPopup or OnClickDicision, so both fall to their default
		/// branches until Open sets a real mode.
		/// </summary>
		private TFTrainingSelectPopupType type = TFTrainingSelectPopupType.Max;

		/// <summary>
		/// playerId is the current player in Change mode, the friend in Training mode, and is
		/// ignored in Register mode; isBatter only affects Register and Change.
		/// </summary>
		public PopupState<long> Open (TFTrainingSelectPopupType type, bool isVeteran, long playerId = 0L, bool isBatter = true)
		{
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey ("SHOW_TF");
			this.type = type;

			if (type == TFTrainingSelectPopupType.Change) {
				currentPlayerId = playerId;
			} else if (type == TFTrainingSelectPopupType.Training) {
				friendPlayerId = playerId;
			}

			this.isVeteran = isVeteran;

			ShowLayer ();
			InitPopup (isBatter);

			return ShowPopup<long> ();
		}

		protected override void OnFirstShow ()
		{
			base.OnFirstShow ();
			EventDelegate.Add (Find<UIButton> ("Frame/DecisionBtn").onClick, OnClickDicision);
		}

		private void InitPopup (bool isBatter)
		{
			// Register and Change share one candidate filter; only the request sent later differs.
			switch (type) {
			case TFTrainingSelectPopupType.Register:
			case TFTrainingSelectPopupType.Change:
				SetInventoryPlayers (isBatter);
				break;
			case TFTrainingSelectPopupType.Training:
				// Training candidates are idle, status 0 and below their max level, with no batter
				// or pitcher split.
				inventoryPlayers = CommonData.players.FindAll (p => {
					return !p.IsPlaying && p.status == 0 && p.level < p.maxLevel;
				});
				break;
			default:
				break;
			}

			// Both selection holders are cleared but only the one matching isVeteran is shown;
			// OnClickPlayer writes into that same holder.
			Find<DataHolder> ("InventoryHeader/BottomFrame/SelectionVeteran").Data = null;
			Find<DataHolder> ("InventoryHeader/BottomFrame/SelectionTraining").Data = null;
			Find ("InventoryHeader/BottomFrame/SelectionVeteran").SetActive (isVeteran);
			Find ("InventoryHeader/BottomFrame/SelectionTraining").SetActive (!isVeteran);

			if (isVeteran) {
				Find<UILabel> ("Frame/Title/Label").text = Localization.Get ("common_button_veteranEquip");
			} else {
				Find<UILabel> ("Frame/Title/Label").text = Localization.Get ("teamFacility_friend_popup_help_player_title01");
			}

			Find ("InventoryList/Empty").SetActive (inventoryPlayers.Count <= 0);
			// The handler is assigned after Init, and the decision button is then set from the
			// current selections with the same three calls that OnClickPlayer repeats on each
			// change.
			inventoryList.Init (inventoryPlayers, PlayerFilterType.All, null, null, true, true);
			inventoryList.OnSelectionChange = OnClickPlayer;
			Find<UIButton> ("Frame/DecisionBtn").IsEnabled (inventoryList.Selections.Count > 0);
			Find<UILabel> ("Frame/DecisionBtn/Label").ButtonGrayed3 (inventoryList.Selections.Count > 0);
			Find<EffectManager> ("Frame/DecisionBtn").Set (inventoryList.Selections.Count > 0);
		}

		private void SetInventoryPlayers (bool isBatter)
		{
			// The current view must be a TeamFacilitiesMyView; otherwise the as cast yields null
			// and this call throws.
			var TeamFacilityLobby = (UIManager.Instance.CurrentView as TeamFacilitiesMyView).GetTeamFacilityLobby ();
			if (TeamFacilityLobby != null) {
				Dictionary<TeamFacilitySlot, TeamFacility> targetSlot = null;
				if (isBatter) {
					targetSlot = TeamFacilityLobby.batterTeamFacilities;
				} else {
					targetSlot = TeamFacilityLobby.pitcherTeamFacilities;
				}

				// Gets one entry per facility in the chosen role's slots, plus one entry per
				// veteran added below.
				var USETFtypeList = new List<TeamFacilityType> ();
				foreach (var kvp in targetSlot) {
					USETFtypeList.Add (kvp.Value.type);
				}

				var vteranPlayers = CommonData.players.FindAll (p => {
					// Veterans are gathered from both roles; each growth type is mapped below to
					// its facility type.
					return p.status == PlayerStatus.VETERAN;
				});

				foreach (var player in vteranPlayers) {
					if (player != null) {
						switch (player.growthType) {
						case PlayerGrowthType.CONTACT:
							USETFtypeList.Add (TeamFacilityType.CONTACT);
							break;
						case PlayerGrowthType.EYE:
							USETFtypeList.Add (TeamFacilityType.EYE);
							break;
						case PlayerGrowthType.POWER:
							USETFtypeList.Add (TeamFacilityType.POWER);
							break;
						case PlayerGrowthType.RUNNING:
							USETFtypeList.Add (TeamFacilityType.RUNNING);
							break;
						case PlayerGrowthType.FIELDING:
							USETFtypeList.Add (TeamFacilityType.FIELDING);
							break;
						case PlayerGrowthType.MOVEMENT:
							USETFtypeList.Add (TeamFacilityType.MOVEMENT);
							break;
						case PlayerGrowthType.OFFSPEED:
							USETFtypeList.Add (TeamFacilityType.OFFSPEED);
							break;
						case PlayerGrowthType.CONTROL:
							USETFtypeList.Add (TeamFacilityType.CONTROL);
							break;
						case PlayerGrowthType.STAMINA:
							USETFtypeList.Add (TeamFacilityType.STAMINA);
							break;
						case PlayerGrowthType.MENTAL:
							USETFtypeList.Add (TeamFacilityType.MENTAL);
							break;
						// Growth types without a facility mapping add nothing.
						default:
							break;
						}
					}
				}
				
				if (isBatter) {
					// Batter candidates are idle, status 0, batters, and at least level 30.
					inventoryPlayers = CommonData.players.FindAll (p => {
						return !p.IsPlaying && p.status == 0 && p.IsBatter && p.level >= 30;
					});

					// Three or more uses of a type remove players of that growth type from the
					// candidates. For example, two CONTACT batter slots plus one CONTACT veteran
					// make 3, so CONTACT players are dropped.
					if (USETFtypeList.FindAll (p => p == TeamFacilityType.CONTACT).Count >= 3) {
						inventoryPlayers = inventoryPlayers.FindAll (p => p.growthType != PlayerGrowthType.CONTACT);
					}

					if (USETFtypeList.FindAll (p => p == TeamFacilityType.POWER).Count >= 3) {
						inventoryPlayers = inventoryPlayers.FindAll (p => p.growthType != PlayerGrowthType.POWER);
					}

					if (USETFtypeList.FindAll (p => p == TeamFacilityType.EYE).Count >= 3) {
						inventoryPlayers = inventoryPlayers.FindAll (p => p.growthType != PlayerGrowthType.EYE);
					}

					if (USETFtypeList.FindAll (p => p == TeamFacilityType.RUNNING).Count >= 3) {
						inventoryPlayers = inventoryPlayers.FindAll (p => p.growthType != PlayerGrowthType.RUNNING);
					}

					if (USETFtypeList.FindAll (p => p == TeamFacilityType.FIELDING).Count >= 3) {
						inventoryPlayers = inventoryPlayers.FindAll (p => p.growthType != PlayerGrowthType.FIELDING);
					}
				} else {
					// Pitchers go through the same level-30 filter, and only the pitcher facility
					// types are counted against them.
					inventoryPlayers = CommonData.players.FindAll (p => {
						return !p.IsPlaying && p.status == 0 && !p.IsBatter && p.level >= 30;
					});

					if (USETFtypeList.FindAll (p => p == TeamFacilityType.MOVEMENT).Count >= 3) {
						inventoryPlayers = inventoryPlayers.FindAll (p => p.growthType != PlayerGrowthType.MOVEMENT);
					}

					if (USETFtypeList.FindAll (p => p == TeamFacilityType.OFFSPEED).Count >= 3) {
						inventoryPlayers = inventoryPlayers.FindAll (p => p.growthType != PlayerGrowthType.OFFSPEED);
					}

					if (USETFtypeList.FindAll (p => p == TeamFacilityType.CONTROL).Count >= 3) {
						inventoryPlayers = inventoryPlayers.FindAll (p => p.growthType != PlayerGrowthType.CONTROL);
					}

					if (USETFtypeList.FindAll (p => p == TeamFacilityType.STAMINA).Count >= 3) {
						inventoryPlayers = inventoryPlayers.FindAll (p => p.growthType != PlayerGrowthType.STAMINA);
					}

					if (USETFtypeList.FindAll (p => p == TeamFacilityType.MENTAL).Count >= 3) {
						inventoryPlayers = inventoryPlayers.FindAll (p => p.growthType != PlayerGrowthType.MENTAL);
					}
				}

			} else {
				// inventoryPlayers is left as it was, so the list shows its previous contents,
				// which are empty on the first open.
				Debug.Log ("TeamFacilityLobby == null");
			}

		}

		/// <summary>
		/// Started by name from OnClickDicision, so the method name must match that string.
		/// </summary>
		IEnumerator PostTeamFacilitiesVeteranRegister (long playerId)
		{
			// The request is disposed when the using block ends, before the result is reported.
			using (var req = HttpApi.PostTeamFacilitiesVeteranRegister (playerId)) {
				yield return req.Send ();
				Debug.Log ("ReqResult.Vet === " + req.ResponseText);
				// A refused or failed request shows its error and leaves the popup open, with no result.
				if (!req.IsSucceeded) {
					req.ProcessError ();
					Loading = false;
					yield break;
				}
			}

			// Reports the chosen player with OK and clears Loading once the server has taken it.
			state.ResultParam = playerId;
			OnResult (PopupResults.OK);
			Loading = false;
		}

		IEnumerator PutTeamFacilitiesVeteranChange (long targetPlayerId)
		{
			using (var req = HttpApi.PutTeamFacilitiesVeteranChange (currentPlayerId, targetPlayerId)) {
				yield return req.Send ();
				Debug.Log ("ReqResult.Vet === " + req.ResponseText);
				// A refused or failed request shows its error and leaves the popup open, with no result.
				if (!req.IsSucceeded) {
					req.ProcessError ();
					Loading = false;
					yield break;
				}
			}

			state.ResultParam = targetPlayerId;
			OnResult (PopupResults.OK);
			Loading = false;
		}

		IEnumerator PostTeamFacilitiesTrainingCenter (long playerId)
		{
			// Built by name with name/value pairs, and friendUserId carries the id stored by Open
			// in Training mode.
			using (var req = HttpApi.Call ("PostTeamFacilitiesTrainingCenter", "playerId", playerId, "friendUserId", friendPlayerId)) {
				yield return req.Send ();
				Debug.Log ("ReqResult.Training === " + req.ResponseText);
				// A refused or failed request shows its error and leaves the popup open, with no result.
				if (!req.IsSucceeded) {
					req.ProcessError ();
					Loading = false;
					yield break;
				}
			}

			state.ResultParam = playerId;
			OnResult (PopupResults.OK);
			Loading = false;
		}

		void OnClickPlayer ()
		{
			// Only the first selection is mirrored, and OnClickDicision sends only that same card.
			if (inventoryList.Selections.Count > 0) {
				if (isVeteran) {
					Find<DataHolder> ("InventoryHeader/BottomFrame/SelectionVeteran").Data = inventoryList.Selections [0];
				} else {
					Find<DataHolder> ("InventoryHeader/BottomFrame/SelectionTraining").Data = inventoryList.Selections [0];
				}
			} else {
				if (isVeteran) {
					Find<DataHolder> ("InventoryHeader/BottomFrame/SelectionVeteran").Data = null;
				} else {
					Find<DataHolder> ("InventoryHeader/BottomFrame/SelectionTraining").Data = null;
				}
			}

			Find<UIButton> ("Frame/DecisionBtn").IsEnabled (inventoryList.Selections.Count > 0);
			Find<UILabel> ("Frame/DecisionBtn/Label").ButtonGrayed3 (inventoryList.Selections.Count > 0);
			Find<EffectManager> ("Frame/DecisionBtn").Set (inventoryList.Selections.Count > 0);
		}

		void OnClickDicision ()
		{
			if (inventoryList.Selections.Count > 0) {
				switch (type) {
				case TFTrainingSelectPopupType.Register:
					// Coroutines are started by string, so renaming any of these three methods
					// stops the lookup from finding it.
					StartCoroutine ("PostTeamFacilitiesVeteranRegister", inventoryList.Selections [0].id);
					break;
				case TFTrainingSelectPopupType.Change:
					StartCoroutine ("PutTeamFacilitiesVeteranChange", inventoryList.Selections [0].id);
					break;
				case TFTrainingSelectPopupType.Training:
					StartCoroutine ("PostTeamFacilitiesTrainingCenter", inventoryList.Selections [0].id);
					break;
				default:
					break;
				}
			}
		}
	}
}
