/*
 * Lists the players a gacha campaign can give, filtered by one team and one grade at a time, with
 * each player's chance. Open builds the selectable team and grade lists from the cardpack, or from
 * every enum value when the cardpack gives none, and picks the first of each. Init fetches the
 * chance list for that pair, shows the layer and binds the grids. A click on a team or grade
 * fetches again with the new value and the other current value, then commits the selection and
 * redraws the list. campaignPlayerChances is shared by the fetch coroutine and the list renderer.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using Valvador;
using Valvador.NGUI;
using Valvador.Data;
using Valvador.UI;
using HRBall.DataModel;


namespace HRBall.Popup {

	/// <summary>
	/// Holds a list of campaign player chances under the field name campaignPlayerChances.
	/// </summary>
	public class CampaignPlayerChances {
	
		public List<CampaignPlayerChance> campaignPlayerChances;
	}

	/// <summary>
	/// 가챠 출현 선수 리스트 팝업
	/// </summary>
	public class GachaPlayerListPopup : NGUIPopup {

		List<TeamOrigin> selectableTeams = new List<TeamOrigin>();
		List<PlayerGrade> selectableGrade = new List<PlayerGrade>();
	
		/// <summary>
		/// The grid items whose buttons are disabled as the current selection, so the next click
		/// can re-enable them.
		/// </summary>
		GameObject selectTeamObj;
		GameObject selectGradeObj;

		PlayerGrade curGrade;
		TeamOrigin curTeam;

		/// <summary>
		/// Set by Open; the fetches and the probability column read its campaignId and cardpack.
		/// </summary>
		Campaign campaign;

		/// <summary>
		/// Replaced by each successful fetch and bound to the player scroll list by SetPlayerList.
		/// </summary>
		List<CampaignPlayerChance> campaignPlayerChances = new List<CampaignPlayerChance>();

		public void Open(Campaign campaign) {

			this.campaign = campaign;
			selectableTeams = new List<TeamOrigin>();
			selectableGrade = new List<PlayerGrade>();

			if(campaign.cardpack.teams != null && campaign.cardpack.teams.Count > 0) {

				// This is the cardpack's own list, so the Sort below reorders the campaign data in
				// place.
				selectableTeams = campaign.cardpack.teams;
				selectableTeams.Sort((x, y) => x.GetSortOrder().CompareTo(y.GetSortOrder()));

			} else {

				foreach (TeamOrigin team in System.Enum.GetValues(typeof(TeamOrigin))) {
					selectableTeams.Add(team);

					// Sorting inside the loop gives the same final order as sorting once after it.
					selectableTeams.Sort((x, y) => x.GetSortOrder().CompareTo(y.GetSortOrder()));
				}
			}

			if(campaign.cardpack.playerGrade != null && campaign.cardpack.playerGrade.Count > 0) {

				selectableGrade = campaign.cardpack.playerGrade;

			} else {

				foreach (PlayerGrade grade in System.Enum.GetValues(typeof(PlayerGrade))) {

					selectableGrade.Add(grade);
				}
			}

			// Both lists are non-empty here, since the cardpack branch requires Count > 0 and the
			// fallback adds every enum value.
			curTeam = selectableTeams[0];
			// Taken before SetInfo sorts the grades, so the first selection follows the cardpack's
			// order, not the lowest grade.
			curGrade = selectableGrade[0];

			UIManager.Instance.StartCoroutine(Init());
		}

		IEnumerator Init() {
		
			// The layer is shown only after the first fetch ends, so the list never appears before
			// its data.
			yield return UIManager.Instance.StartCoroutine(GetPlayerChanceList(campaign.campaignId, curGrade, curTeam));
			ShowLayer();

			SetInfo();
		}

		/// <summary>
		/// Only wires the callbacks; the data is bound later by SetInfo once the first fetch
		/// completes.
		/// </summary>
		protected override void OnFirstShow () {

			Find<DataGridPanel>("Filters/Teams/Grid").OnCreateItem = OnCreateTeams;
			Find<DataGridPanel>("Filters/Grades/Grid").OnCreateItem = OnCreateGrades;

			Find<DataGridPanel>("Filters/Teams/Grid").RenderItem = OnDrawTeam;
			Find<DataGridPanel>("Filters/Grades/Grid").RenderItem = OnDrawGrade;
			Find<DataScrollPanel>("PlayList/Scroll/Data").RenderItem = OnDrawPlayers;

		
		}

		void SetInfo() {

			selectableGrade.Sort((x, y) => x.CompareTo(y));

			Find<DataHolder>("Filters/Teams/Grid").Data = selectableTeams;
			Find<DataHolder>("Filters/Grades/Grid").Data = selectableGrade;

			SetPlayerList();
		}

		void SetPlayerList() {

			Find<DataHolder>("PlayList/Scroll/Data").Data = campaignPlayerChances;
			// Scrolls back to the first row, since each fetch replaces the whole list.
			Find<DataScrollPanel>("PlayList/Scroll/Data").EnsureItemVisible(0);

			// The empty notice shows when the fetch returned no players.
			Find("PlayList/Empty").SetActive(campaignPlayerChances.Count <= 0);
		}

		/// <summary>
		/// Maps a grade to its emblem sprite; any grade not listed gives null.
		/// </summary>
		private string GetGradeSpriteName(PlayerGrade grade) {
			switch (grade) {
			case PlayerGrade.NORMAL:
				return "grade_emblem_Normal";
			case PlayerGrade.RARE:
				return "grade_emblem_Rare";
			case PlayerGrade.ELITE:
				return "grade_emblem_Elite";
			case PlayerGrade.SUPER_ELITE:
				return "grade_emblem_SuperElite";
			case PlayerGrade.HERO:
				return "grade_emblem_Hero";
			case PlayerGrade.SUPER_HERO:
				return "grade_emblem_SuperHero";
			case PlayerGrade.LEGEND:
				return "grade_emblem_Legend";
			}

			return null;
		}

		void OnCreateTeams(GameObject go) {

			// Each team button gets two click handlers: one to load that team's players and one to
			// play the button sound.
			EventDelegate.Add(go.GetComponent<UIButton>().onClick, () => OnClickTeam(go));
			EventDelegate.Add(go.GetComponent<UIButton>().onClick, () => SoundManager.Instance.PlaySoundByKey("COMMON_BTN_01"));
		}

		void OnCreateGrades(GameObject go) {

			EventDelegate.Add(go.GetComponent<UIButton>().onClick, () => OnClickGrade(go));
			EventDelegate.Add(go.GetComponent<UIButton>().onClick, () => SoundManager.Instance.PlaySoundByKey("COMMON_BTN_01"));
		}

		void OnDrawTeam(GameObject go, object value) {

			// The grid passes the value as object, so it is unboxed through int before the cast to
			// the enum.
			TeamOrigin team = (TeamOrigin)(int)value;

			SpriteStyles.SmallTeamLogo(go.Find<UISprite>("Sprite"), team);

			// The current team's button is disabled to mark it as selected, and remembered so a
			// later click can turn it back on.
			if(curTeam == team) {
				
				selectTeamObj = go;
				go.GetComponent<UIButton>().isEnabled = false;

			} else {
				
				go.GetComponent<UIButton>().isEnabled = true;
			}
		}

		void OnDrawGrade(GameObject go, object value) {

			PlayerGrade grade = (PlayerGrade)(int)value;

			go.Find<UISprite>("Sprite").spriteName = GetGradeSpriteName(grade);

			if(curGrade == grade) {

				selectGradeObj = go;
				selectGradeObj.GetComponent<UIButton>()
					.isEnabled = false;

			} else {
				go.GetComponent<UIButton>()
					.isEnabled = true;
			}
		}

		void OnDrawPlayers(GameObject go, object value) {

			CampaignPlayerChance player = value as CampaignPlayerChance;
			// The row shows the player origin's data looked up by id, not data from the chance
			// record itself.
			PlayerOrigin pt = CommonData.FindPlayerOrigin(player.playerOriginId);

			go.Find<UILabel>("Position/Label").text = pt.mainPosition.ToLocalizedString(true);
			go.Find<UILabel>("Position/Name").text = pt.DisplayName;
			go.Find<UISprite>("Position/Sprite").spriteName = pt.mainPosition.IsBatter () ? "position_bg_blue" : "position_bg_red";

			CardpackPlayerGradeChance grade = campaign.cardpack.cardpackPlayerGradeChance.Find(p => p.grade == pt.grade);
			// Overall chance is the player's chance times the chance of their grade, rounded to
			// five places; 0.2 × 0.05 = 0.01 shows as "0.01000", and a grade absent from the
			// cardpack shows "-".
			go.Find<UILabel>("Probability/Label").text = grade == null ? "-" : System.Math.Round(player.chance * grade.chance, 5).ToString("F5");

			for (int i = 0; i < pt.playerGrowthCandidateTypes.Length; i++) {

				// Drops the last character of each localized growth type name.
				go.Find<UILabel>("Abilitys/{0}/Label", i).text = pt.playerGrowthCandidateTypes[i].ToLocalizedString().Remove(pt.playerGrowthCandidateTypes[i].ToLocalizedString().Length - 1);
			}

			if(pt.mainPosition.IsBatter()) {

				// Alternates row colors by the character code of the last character of the row
				// object's name: a name ending in "3" (code 51, odd) gets table_blue_3, one ending
				// in "2" (code 50) gets table_blue_2.
				go.Find<UISprite>("Position").spriteName = go.name[go.name.Length - 1] % 2 != 0 ? "table_blue_3" : "table_blue_2";
				go.Find<UISprite>("Probability").spriteName = go.name[go.name.Length - 1] % 2 != 0 ? "table_blue_3" : "table_blue_2";

				for (int i = 0; i < pt.playerGrowthCandidateTypes.Length; i++) {
					
					go.Find<UISprite>("Abilitys/{0}", i).spriteName = go.name[go.name.Length - 1] % 2 != 0 ? "table_blue_3" : "table_blue_2";
				}

			} else {
				
				go.Find<UISprite>("Position").spriteName = go.name[go.name.Length - 1] % 2 != 0 ? "table_red_3" : "table_red_2";
				go.Find<UISprite>("Probability").spriteName = go.name[go.name.Length - 1] % 2 != 0 ? "table_red_3" : "table_red_2";

				for (int i = 0; i < pt.playerGrowthCandidateTypes.Length; i++) {
					
					go.Find<UISprite>("Abilitys/{0}", i).spriteName = go.name[go.name.Length - 1] % 2 != 0 ? "table_red_3" : "table_red_2";
				}
			}
		}

		void OnClickTeam(GameObject go) {

			StartCoroutine(GetTeamPlayers(go));
		}

		void OnClickGrade(GameObject go) {

			StartCoroutine(GetGradePlayers(go));
		}

		IEnumerator GetTeamPlayers(GameObject go) {

			var data = go.GetComponent<DataHolder>();

			// Fetches with the clicked team and the current grade; curTeam is committed only after
			// the fetch returns.
			yield return StartCoroutine(GetPlayerChanceList(campaign.campaignId, curGrade, (TeamOrigin)(int)data.Data));

			curTeam = (TeamOrigin)(int)data.Data;

			// Re-enables the previous selection before disabling the new one, so exactly one team
			// button stays disabled.
			if(selectTeamObj != null)
				selectTeamObj.GetComponent<UIButton>().isEnabled = true;

			selectTeamObj = go;
			selectTeamObj.GetComponent<UIButton>().isEnabled = false;

			SetPlayerList();
		}

		IEnumerator GetGradePlayers(GameObject go) {

			var data = go.GetComponent<DataHolder>();

			// Same pattern as the team handler: the fetch uses the clicked grade with the current
			// team, and curGrade changes only afterwards.
			yield return StartCoroutine(GetPlayerChanceList(campaign.campaignId, (PlayerGrade)(int)data.Data, curTeam));

			curGrade = (PlayerGrade)(int)data.Data;


			if(selectGradeObj != null)
				selectGradeObj.GetComponent<UIButton>().isEnabled = true;

			selectGradeObj = go;
			selectGradeObj.GetComponent<UIButton>().isEnabled = false;

			SetPlayerList();
		}

		IEnumerator GetPlayerChanceList(int campaignId, PlayerGrade grade, TeamOrigin teamOrigin) {

			// The loading state covers the whole request, and the finally block clears it even if
			// the request fails or the coroutine is disposed.
			Loading = true;

			try {

				// The using block disposes the request when the coroutine leaves it.
				using (Valvador.Http.HttpRequest res = HttpApi.GetGashaPlayerChanceList(campaignId, grade, teamOrigin)) {

					yield return res.Send();

					try {

						campaignPlayerChances = res.ResponseJson<List<CampaignPlayerChance>>();

					} catch(System.Exception e) {

						// A response that fails to parse but contains "Successful executed" counts
						// as no players; any other failure shows the message and keeps the
						// previous list.
						if(res.ResponseText.IndexOf("Successful executed") >= 0) {

							campaignPlayerChances = new List<CampaignPlayerChance>();

						} else {

							HRBall.Common.HRBallUIManager.Instance.MessagePopup.Open(e.Message);
							Debug.LogError(e);
						}
					}
				}

			} finally {

				Loading = false;
			}
		}

	}
}
