/*
 * Shows a team's lineup in a tabbed popup: an Info tab with ability totals, skill counts and
 * ability grades, plus Batter and Pitcher tabs with one row per lineup slot. The public Open
 * overloads play a sound and start a coroutine on UIManager that marks the current view as
 * loading, sends a request, then hands team, lineup type, lineup and players to LineupDataHolder
 * before calling ShowPopup. OnFirstShow builds the slot rows and wires the Info buttons once.
 * OnShow and OnSyncPlayers call Refresh, which reads everything from LineupDataHolder, and both
 * also read the team field that Open sets.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using HRBall.Components;
using HRBall.DataModel;
using Valvador;
using Valvador.Data;
using Valvador.Http;
using Valvador.NGUI;
using Valvador.UI;
using UnityEngine;

namespace HRBall.Popup
{
	public class LineupPopup : NGUIPopup
	{
		/// <summary>
		/// Find paths format these values into "{0}/...", so each member's name must match a child
		/// object's name.
		/// </summary>
		private enum Tabs
		{
			Info,
			Batter,
			Pitcher
		}

		[SerializeField]
		private GameObject playerPrefab;

		[SerializeField]
		private GameObject playerSkillPrefab;

		private LineupDataHolder lineupDataHolder;

		private Team team;

		public LineupDataHolder LineupDataHolder
		{
			get
			{
				// Caches the LineupDataHolder on this GameObject; if the component is absent, the
				// GetComponent lookup repeats on every access.
				return lineupDataHolder ?? (lineupDataHolder = gameObject.GetComponent<LineupDataHolder>());
			}
		}

		public LineupType LineupType
		{
			get
			{
				return LineupDataHolder.LineupType;
			}
		}

		/// <summary>
		/// Uses an existing holder through Initialize instead of making a request.
		/// </summary>
		public PopupState Open(Team team, LineupDataHolder replacement)
		{
			this.team = team;
			LineupDataHolder.Initialize(replacement);
			return ShowPopup();
		}

		/// <summary>
		/// Reached from both coroutines once their data is ready; team is assigned before ShowPopup
		/// so OnShow can read it.
		/// </summary>
		private PopupState Open(Team team, LineupType lineupType, Lineup lineup, List<Player> players)
		{
			this.team = team;
			LineupDataHolder.Initialize(team, lineupType);
			LineupDataHolder.SetLineup(lineup, players);
			return ShowPopup();
		}

		public void Open()
		{
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey("SHOW_LINEUP");
			UIManager.Instance.StartCoroutine(OpenMyTeam());
		}

		public void Open(long teamId)
		{
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey("SHOW_LINEUP");
			// The three other-team entry points differ only in which HttpApi method builds the
			// request for the given id.
			UIManager.Instance.StartCoroutine(OpenOtherTeam(teamId, HttpApi.GetLineupInfo));
		}

		public void OpenSingleLeagueTeam(long teamId)
		{
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey("SHOW_LINEUP");
			UIManager.Instance.StartCoroutine(OpenOtherTeam(teamId, HttpApi.GetSingleLeagueLineupInfo));
		}

		public void OpenGrowthLeagueTeam(long teamId)
		{
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey("SHOW_LINEUP");
			UIManager.Instance.StartCoroutine(OpenOtherTeam(teamId, HttpApi.GetGrowthLeagueLineupInfo));
		}

		/// <summary>
		/// api turns teamId into a request, and the lineup type comes from the parsed response's
		/// lineup; the finally block clears the loading flag when the iterator completes or an
		/// exception escapes it.
		/// </summary>
		private IEnumerator OpenOtherTeam(long teamId, Func<long, HttpRequest> api)
		{
			UIManager.Instance.CurrentView.Loading = true;
			try
			{
				using (HttpRequest request = api(teamId))
				{
					yield return request.Send();
					TeamLineupResponse response = request.ResponseJson<TeamLineupResponse>();
					Open(response.team, response.lineup.lineupType, response.lineup, response.players);
				}
			}
			finally
			{
				UIManager.Instance.CurrentView.Loading = false;
			}
		}

		private IEnumerator OpenMyTeam()
		{
			UIManager.Instance.CurrentView.Loading = true;
			try
			{
				// The lineup is captured before the send, and after the send the popup opens with
				// this captured lineup plus CommonData's team and players; the response body is
				// not parsed here.
				Lineup tempLineup = CommonData.lineup;
				using (HttpRequest request = HttpApi.Call("LineupIndex", "lineupType", tempLineup.lineupType))
				{
					yield return request.Send();
					Open(CommonData.team, tempLineup.lineupType, tempLineup, CommonData.players);
				}
			}
			finally
			{
				UIManager.Instance.CurrentView.Loading = false;
			}
		}

		protected override void OnFirstShow()
		{
			LayerUtils.SetupTabs<Tabs>(this, OnSelectTab);
			PlayerSkillGroupButton skillGroupButton = Find<PlayerSkillGroupButton>("PlayerSkillGroupButton");
			foreach (LineupOrder lineupOrder in Enum.GetValues(typeof(LineupOrder)))
			{
				// Batter slots go under the Batter tab and all others under Pitcher; a row is
				// built only where the slot's list node exists, and Refresh skips slots without
				// one.
				Tabs tabs = ((!LineupOrderUtils.IsBatter(lineupOrder)) ? Tabs.Pitcher : Tabs.Batter);
				Transform list = Find<Transform>("{0}/Scroll/List/{1}", tabs, lineupOrder);
				if (list != null)
				{
					GameObject playerObject = UIUtils.Instantiate(playerPrefab, list, "Player");
					GameObject skillObject = UIUtils.Instantiate(playerSkillPrefab, UIUtils.Find(playerObject, "Skill").transform, "PlayerSkills");
					skillObject.GetComponent<PlayerSkillRenderer>().SkillGroupButton = skillGroupButton;
					// The UIDragScrollView lets a drag that starts on the card scroll the slot's
					// list.
					playerObject.GetComponent<PlayerCardSlot>().Card.gameObject.AddComponent<UIDragScrollView>().scrollView = list.GetComponent<UIScrollView>();
					playerObject.GetComponent<PlayerCardSlot>().Card.LongPressAction = PlayerRenderer.LongPressActions.UnreleasableBigCard;
				}
			}
			// These bindings are added once, on first show, so repeated shows do not stack
			// callbacks.
			EventDelegate.Add(Find<UIButton>("{0}/TP/Increment", Tabs.Info).onClick, new EventDelegate.Callback(LineupDataHolder.OpenTPDetailPopup));
			EventDelegate.Add(Find<UIButton>("{0}/TP/OrderSkill", Tabs.Info).onClick, new EventDelegate.Callback(LineupDataHolder.OpenOrderSkillPopup));
			EventDelegate.Add(Find<UIButton>("{0}/TP/ComboSkill", Tabs.Info).onClick, new EventDelegate.Callback(LineupDataHolder.OpenComboSkillPopup));
			EventDelegate.Add(Find<UIButton>("{0}/Analysis/Status", Tabs.Info).onClick, new EventDelegate.Callback(LineupDataHolder.OpenStatusPopup));
		}

		protected override void OnShow()
		{
			Refresh();
			// Other users' teams show the team name as the title, and the user's own team shows
			// the localized lineup title.
			Find<UILabel>("Title/Label").text = ((team.userId != CommonData.user.id) ? team.name : Localization.Get("lineup_info_mainTitle"));
			Find<ResetScrollPosition>("{0}/Scroll/List", Tabs.Batter).Reset();
			Find<ResetScrollPosition>("{0}/Scroll/List", Tabs.Pitcher).Reset();
			// Every show resets the skill group to Ability, selects Info and hides the skill group
			// button; OnSelectTab shows the button again for the Batter and Pitcher tabs.
			Find<PlayerSkillGroupButton>("PlayerSkillGroupButton").SkillGroup = PlayerSkillGroup.Ability;
			LayerUtils.SelectTab(this, Tabs.Info);
			Find("PlayerSkillGroupButton").SetActive(false);
		}

		private void OnSyncPlayers()
		{
			// Player sync only changes the view for the user's own team; other teams are left as
			// loaded.
			if (team.userId == CommonData.user.id)
			{
				LineupDataHolder.RefreshPlayers();
				Refresh();
			}
		}

		private void OnSelectTab(GameObject go, Tabs tab)
		{
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey("COMMON_BTN_03");
			LayerUtils.SelectTab(this, tab);
			Find("PlayerSkillGroupButton").SetActive(tab != Tabs.Info);
		}

		/// <summary>
		/// Splits the localized text at its first '(', so the text must contain one or Substring
		/// gets -1 and throws. For example, "Order Skill ({0})" with count 3 gives a name of "Order
		/// Skill " and an active part of "({0})" formatted with 3. Both labels take x = (nameWidth
		/// - activeWidth) / 2 in integer division, so widths 120 and 40 give x = 40.
		/// </summary>
		private void SetSkillButtonText(GameObject go, string key, int count)
		{
			UILabel nameLabel = UIUtils.Find<UILabel>(go, "Name");
			UILabel activeLabel = UIUtils.Find<UILabel>(go, "Active");
			string text = Localization.Get(key);
			int num = text.IndexOf('(');
			nameLabel.text = text.Substring(0, num);
			NGUIUtils.Text(activeLabel, text.Substring(num), count);
			Vector3 position = new Vector3((float)((nameLabel.width - activeLabel.width) / 2), 0f, 0f);
			nameLabel.transform.localPosition = position;
			activeLabel.transform.localPosition = position;
		}

		private void Refresh()
		{
			Lineup lineup = LineupDataHolder.Lineup;
			List<Player> players = LineupDataHolder.Players;
			List<Player> batters = players.FindAll((Player p) => p.IsBatter);
			List<Player> pitchers = players.FindAll((Player p) => !p.IsBatter);
			PlayerAbility batterAbility = PlayerAbility.Sum(batters.ConvertAll((Player p) => LineupDataHolder.GetLineupAbility(p)));
			PlayerAbility pitcherAbility = PlayerAbility.Sum(pitchers.ConvertAll((Player p) => LineupDataHolder.GetLineupAbility(p)));
			// DivideBy works on copies, so batterAbility and pitcherAbility stay raw sums for the
			// totals below. The combined value averages each side per slot: batter sum over the
			// batter slot count plus pitcher sum over the pitcher slot count.
			PlayerAbility ability = PlayerAbility.Sum(new PlayerAbility[2]
			{
				batterAbility.Copy().DivideBy(LineupOrderUtils.Batters.Length),
				pitcherAbility.Copy().DivideBy(LineupOrderUtils.Pitchers.Length)
			});
			// The increment is the lineup total minus the default total of every player in the
			// list. For example, batters 3,000 plus pitchers 1,200 against defaults summing to
			// 3,900 shows "(+300)".
			int num = batterAbility.Total + pitcherAbility.Total - PlayerAbility.Sum(players.ConvertAll((Player p) => LineupDataHolder.GetDefaultAbility(p))).Total;
			NGUIUtils.Text(Find<UILabel>("{0}/TP/Total/Value", Tabs.Info), "{0:#,##0}", batterAbility.Total + pitcherAbility.Total);
			NGUIUtils.Text(Find<UILabel>("{0}/TP/Batter/Value", Tabs.Info), "{0:#,##0}", batterAbility.Total);
			NGUIUtils.Text(Find<UILabel>("{0}/TP/Pitcher/Value", Tabs.Info), "{0:#,##0}", pitcherAbility.Total);
			NGUIUtils.Text(Find<UILabel>("{0}/TP/Increment/Value", Tabs.Info), "(+{0:#,##0})", num);
			SetSkillButtonText(Find("{0}/TP/OrderSkill", Tabs.Info), "lineup_info_orderSkillButton", lineup.AppliedOrderSkillCount);
			SetSkillButtonText(Find("{0}/TP/ComboSkill", Tabs.Info), "lineup_info_combinationSkillButton", lineup.AppliedComboSkillCount);
			foreach (PlayerAbilityType playerAbilityType in Enum.GetValues(typeof(PlayerAbilityType)))
			{
				// Grades come from the per-slot averaged ability and are placed under the Batter
				// or Pitcher group by ability type.
				string abilityGrade = CommonData.propertyData.GetAbilityGrade(PlayerAbilityTypeUtils.GetValue(playerAbilityType, ability));
				string text = ((!PlayerAbilityTypeUtils.IsBatterAbility(playerAbilityType)) ? "Pitcher" : "Batter");
				Find<UILabel>("{0}/Analysis/{1}/{2}/Value", Tabs.Info, text, PlayerAbilityTypeUtils.GetText(playerAbilityType)).text = abilityGrade;
			}
			foreach (LineupOrder lineupOrder in Enum.GetValues(typeof(LineupOrder)))
			{
				LineupPlayer lineupPlayer = lineup.GetLineupPlayer(lineupOrder);
				// An empty slot, or an id that FindPlayer does not resolve, leaves player null,
				// and SetPlayerData then shows the Off state.
				Player player = ((lineupPlayer != null) ? LineupDataHolder.FindPlayer(lineupPlayer.playerId) : null);
				Tabs tabs = ((!LineupOrderUtils.IsBatter(lineupOrder)) ? Tabs.Pitcher : Tabs.Batter);
				SetPlayerData(Find("{0}/Scroll/List/{1}/Player", tabs, lineupOrder), lineupOrder, player, lineupPlayer);
			}
		}

		/// <summary>
		/// go is null for slots whose row was never built and is skipped. A null player clears both
		/// DataHolders and returns before lineupPlayer is read, so lineupPlayer is dereferenced
		/// only when player is set.
		/// </summary>
		private void SetPlayerData(GameObject go, LineupOrder lineupOrder, Player player, LineupPlayer lineupPlayer)
		{
			if (go != null)
			{
				go.GetComponent<DataHolder>().Data = player;
				UIUtils.Find<UILabel>(go, "Order").text = LineupOrderUtils.GetOrder(lineupOrder).ToString();
				UIUtils.Find(go, "On").SetActive(player != null);
				UIUtils.Find(go, "Off").SetActive(player == null);
				UIUtils.Find(go, "Skill").SetActive(player != null);
				UIUtils.Find<DataHolder>(go, "Skill/PlayerSkills").Data = player;
				if (player == null)
				{
					return;
				}
				GameObject on = UIUtils.Find(go, "On");
				LineupPosition linup = lineupPlayer.lineupPosition;
				LableStyles.PlayerName(UIUtils.Find<UILabel>(on, "Name"), player);
				NGUIUtils.Text(UIUtils.Find<UILabel>(on, "Level"), "Lv.{0}", player.level);
				NGUIUtils.Text(UIUtils.Find<UILabel>(on, "GrowthType"), I18nUtils.ToLocalizedString(player.growthType));
				// For BP the label shows the player's main position instead, with "-" when
				// localization returns null; the fit check below still uses the lineup position.
				if (linup == LineupPosition.BP)
				{
					UIUtils.Find<UILabel>(on, "Position/Label").text = I18nUtils.ToLocalizedString(player.PlayerOrigin.mainPosition, true) ?? "-";
				}
				else
				{
					UIUtils.Find<UILabel>(on, "Position/Label").text = I18nUtils.ToLocalizedString(linup, true) ?? "-";
				}
				SpriteStyles.PositionBg(UIUtils.Find<UISprite>(on, "Position"), LineupPositionUtils.IsFit(linup, player));
			}
		}
	}
}
