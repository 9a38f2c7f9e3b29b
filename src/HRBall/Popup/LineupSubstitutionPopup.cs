/*
 * Swaps one lineup player for a player from the inventory. The static Open fetches the lineup from
 * the server and then opens the popup through a builder. Callers that already hold a LineupBuilder
 * can call Open(builder, playerId) directly. OnShow builds the candidate list, and Refresh applies
 * the optional filter and sort and binds the list and the outgoing player's card. Picking a
 * candidate opens a comparison popup. On OK, the swap is either applied only to the builder when
 * LineupView is current, or saved to the server by the Substitute coroutine, which reloads the
 * lineup if the result has players in invalid positions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Valvador.Data;
using Valvador.Http;
using Valvador.NGUI;
using Valvador.UI;
using UnityEngine;
using HRBall.Components;
using HRBall.DataModel;
using HRBall.View;

namespace HRBall.Popup
{
	public class LineupSubstitutionPopup : NGUIPopup
	{
		[SerializeField] private DataScrollPanel inventoryList;

		private LineupBuilder builder;

		private long playerId;
		private Player player;
		private List<Player> inventoryPlayers;
		/// <summary>
		/// Set from the outgoing player's role, and used to seed a new PlayerFilter when none is
		/// set yet.
		/// </summary>
		private PlayerFilterType filterType;
		private PlayerFilter filter;
		private PlayerSortOption sortOption;

		/// <summary>
		/// Defaults to the MAIN lineup.
		/// </summary>
		public static void Open(LineupOrder lineupOrder)
		{
			Open(LineupType.MAIN, lineupOrder);
		}

		public static void Open(LineupType lineupType, LineupOrder lineupOrder)
		{
			// The method is static and no popup exists yet, so the coroutine runs on UIManager.
			UIManager.Instance.StartCoroutine(Load(lineupType, lineupOrder));
		}

		private static IEnumerator Load(LineupType lineupType, LineupOrder lineupOrder)
		{
			try
			{
				using (var lineupTeamGetRequest = HttpApi.Call("LineupIndex", "lineupType", lineupType))
				{
					// Loading is raised only after the request is built, and the finally block
					// lowers it when the coroutine ends or throws.
					UIManager.Instance.CurrentView.Loading = true;

					yield return lineupTeamGetRequest.Send();

					var lineup = lineupTeamGetRequest.DictPrm<Lineup>("lineup");
					// The popup opens on the fetched lineup. The lineup then gets its skills
					// applied, team power updated and order sorted, and is stored as
					// CommonData.lineup.
					UIManager.Instance.Popup<LineupSubstitutionPopup>().Open(lineupType, lineup, lineupOrder);

					lineup.ApplyLineupSkill();
					lineup.UpdateTeamPower();
					lineup.SortByLineupOrder();

					CommonData.lineup = lineup;
				}
			}
			finally
			{
				UIManager.Instance.CurrentView.Loading = false;
			}
		}

		public PopupState Open(LineupType lineupType, Lineup lineup, LineupOrder lineupOrder)
		{
			// The builder gets the preferred team, the lineup type, the lineup, and every owned
			// player in that lineup type. The last argument is null.
			var builder = new LineupBuilder(
				CommonData.team.preferedTeam.Value,
				lineupType,
				lineup,
				CommonData.players.FindAll(p => p.IsInLineup(lineupType)),
				null
			);
			// Converts the order slot into the id of the player standing there.
			var lineupPlayer = lineup.GetLineupPlayer(lineupOrder);
			return this.Open(builder, lineupPlayer.playerId);
		}

		/// <summary>
		/// playerId must belong to the builder, since OnShow uses its lineup entry and player
		/// without checking for null.
		/// </summary>
		public PopupState Open(LineupBuilder builder, long playerId)
		{
			this.builder = builder;
			this.playerId = playerId;

			return ShowPopup();
		}

		protected override void OnFirstShow()
		{
			// Row clicks and clicks forwarded from a row's card both end in
			// OnClickInventoryPlayer.
			inventoryList.OnCreateItem = OnCreateInventoryPlayer;
			inventoryList.AddChildEventListener(new DataEvents
			{
				OnClick = this.OnClickInventoryPlayer,
				OnForwardEvent = this.OnClickInventoryPlayerCard,
			});

			EventDelegate.Set(this.Find<UIButton>("Content/ListHeader/Filter").onClick, this.OnClickFilter);
			EventDelegate.Set(this.Find<UIButton>("Content/ListHeader/Sort").onClick, this.OnClickSort);
		}

		protected override void OnShow()
		{
			bool isBatter = true;

			var personCodes = builder.players.ConvertAll(p => p.PlayerOrigin.personCode);

			LineupPosition lineupPosition = builder.GetLineupPlayer(this.playerId).lineupPosition;
			player = builder.GetPlayer(this.playerId);
			// Removing the outgoing player's person code lets a candidate share it. A candidate
			// must still match the outgoing player's batter/pitcher role, be absent from the
			// builder, have status 0, and share no person code with the other lineup members.
			personCodes.Remove(player.PlayerOrigin.personCode);

			isBatter = player.IsBatter;
			filterType = isBatter ? PlayerFilterType.Batter : PlayerFilterType.Pitcher;
			filter = null;
			// Filter and sort reset on every show, so choices from a previous opening are dropped.
			sortOption = null;

			// 인벤토리에서 타입이 같고 라인업에 배치되지 않은 선수 목록
			inventoryPlayers = CommonData.players.FindAll(p =>
				(p.IsBatter == isBatter) &&
				(builder.GetPlayer(p.id) == null) &&
				(p.status == 0) &&
				!personCodes.Contains(p.PlayerOrigin.personCode)
			);

			// 정렬
			inventoryPlayers.Sort((Player x, Player y) => {
				// 타순에 포지션이 맞는 선수 우선 정렬
				Boolean xPositionFit = lineupPosition.IsFit(x.PlayerOrigin.mainPosition);
				Boolean yPositionFit = lineupPosition.IsFit(y.PlayerOrigin.mainPosition);
				// Players who fit the slot's position come first (y before x puts true ahead of
				// false). Among equal fit, the higher builder ability Total comes first, e.g. 850
				// before 720.
				var c = yPositionFit.CompareTo(xPositionFit);
				if (c == 0)
				{
					// 같은 포지션은 라인업 전투력 기준 정렬
					int xAbility = builder.GetLineupAbility(x).Total;
					c = builder.GetLineupAbility(y).Total.CompareTo(xAbility);
				}
				return c;
			});

			// 선수카드
			var playerDetail = this.Find<PlayerDetail>("Content/Player");
			// The card and every list row share this builder and one skill group button, so
			// switching the group changes them all together.
			playerDetail.InfoRenderer.SkillRenderer.LineupBuilder = builder;
			playerDetail.InfoRenderer.SkillRenderer.SkillGroupButton.SkillGroup = PlayerSkillGroup.Ability;
			playerDetail.Card.LongPressAction = PlayerRenderer.LongPressActions.UnreleasableBigCard;

			Refresh();

			// 튜토리얼에서 친 팝업 (강제 이벤트)
			if (TutorialPopup.IsActive)
			{
				var tut = UIManager.Instance.Popup<TutorialPopup>();
				// In the tutorial, the touch target is the first candidate's card, or the tutorial
				// ends if the list is empty.
				var card = inventoryList.GetChild(0);
				if (card == null) tut.AddEnd();
				else tut.AddTouch(card.GetComponent<PlayerDetail>().Card.GetComponent<BoxCollider>());
			}
		}

		// 인벤토리 목록 갱신 (선수 상성 선택)
		private void OnSyncPlayers()
		{
			player = builder.GetPlayer(this.playerId);
			inventoryPlayers = CommonData.RefreshPlayerList(this.inventoryPlayers);

			Refresh();
		}

		/// <summary>
		/// With a filter, FindAll makes a new list and only that copy is sorted. Without one, Sort
		/// reorders inventoryPlayers itself.
		/// </summary>
		private void Refresh()
		{
			var players = this.inventoryPlayers;
			if (players != null)
			{
				var isFilterEmpty = (filter == null) || filter.IsDefault;
				var isSortEmpty = (sortOption == null) || sortOption.IsDefault;
				if (!isFilterEmpty) players = players.FindAll(filter.MatchesPlayer);
				if (!isSortEmpty) players.Sort(sortOption);
			}

			NGUIUtils.LocalizedText(this.Find<UILabel>("Content/ListHeader/Count"), "lineup_popup_changeOrder_text04", players.Count);

			this.Find<DataHolder>("Content/Player").Data = player;
			inventoryList.GetComponent<DataHolder>().Data = players;
		}

		/// <summary>
		/// Each new row shares the popup's builder and skill group button. A tap on its card is
		/// forwarded through the row's DataHolder to OnForwardEvent, so it acts like a row tap.
		/// Dragging on the card still scrolls the list.
		/// </summary>
		private void OnCreateInventoryPlayer(GameObject go)
		{
			var dataHolder = go.GetComponent<DataHolder>();
			var info = go.GetComponent<PlayerDetail>().InfoRenderer;
			var skillRenderer = info.SkillRenderer;
			skillRenderer.LineupBuilder = builder;
			skillRenderer.SkillGroupButton = this.Find<PlayerDetail>("Content/Player").InfoRenderer.SkillRenderer.SkillGroupButton;

			info.Card.GetComponent<DataHolder>().OnEvent.Add(new DataEvents
			{
				OnClick = (DataEventSource e) => {
					dataHolder.ForwardEvent(null);
				}
			});
			info.Card.gameObject.AddComponent<UIDragScrollView>().scrollView = this.inventoryList.ScrollView;
		}

		/// <summary>
		/// Applies the swap in the builder and posts the resulting lineup as MAIN. If any player
		/// then sits in an invalid position, it refetches the server lineup into CommonData.lineup
		/// and closes without announcing a change. Otherwise it stores the builder's lineup and
		/// calls LineupView.OnChangeOrder.
		/// </summary>
		private IEnumerator Substitute(Player selectedPlayer)
		{
			CommonView.inLineupChange = true;

			LineupType lineupType = LineupType.MAIN;
			this.builder.SubstitutePlayer(builder.GetLineupPlayer(this.playerId), selectedPlayer);
			Lineup saved = this.builder.CreateLineup(); saved.lineupType = lineupType;
			yield return HttpApi.Send<HttpRequest>(HttpApi.Request("POST", "/lineup-registration", saved), null);

			// 교체 후 라인업이 비정상한 경우 원상 복구후 레이어 닫기
			if (this.builder.FindInvalidPositionPlayer().Count > 0)
			{
				yield return HttpApi.Send<TeamLineupResponse>(HttpApi.Call("LineupIndex", "lineupType", lineupType), r => CommonData.lineup = r.lineup);
				UIManager.Instance.CurrentView.Loading = false;
				Close();
				yield break;
			}

			CommonData.lineup = this.builder.CreateLineup();

			UIManager.Instance.CurrentView.Loading = false;
			LineupView.OnChangeOrder();

			Close();
		}

		private void SubstitutePlayer(Player selectedPlayer)
		{
			// Inside LineupView, the swap only changes the shared builder and notifies the view.
			// Elsewhere, it is saved through the coroutine.
			if (UIManager.Instance.CurrentView is LineupView)
			{
				builder.SubstitutePlayer(builder.GetLineupPlayer(this.playerId), selectedPlayer);

				LineupView.OnChangeOrder();
				Close();
			}
			else
				this.StartCoroutine("Substitute", selectedPlayer);
		}

		// 선수변경
		private void OnClickInventoryPlayer(DataEventSource source)
		{
			var dataHolder = source as DataHolder;
			var selectedPlayer = (Player)dataHolder.Data;

			// The substitution runs only when the comparison popup is confirmed.
			PopupState playerChangePopup = UIManager.Instance.Popup<CompareLineupPlayerPopup>().OpenSubstitute(builder, playerId, selectedPlayer);
			playerChangePopup.OnOK = (PopupState p) => {
				SubstitutePlayer(selectedPlayer);
			};
		}

		private void OnClickInventoryPlayerCard(DataEventSource source, GameObject go)
		{
			OnClickInventoryPlayer(source);
		}

		private void OnClickFilter()
		{
			var popup = UIManager.Instance.Popup<PlayerFilterPopup>().Open(
				filter ?? new PlayerFilter(filterType),
				null, false
			);
			popup.OnOK = (PopupState p) => { this.filter = popup.ResultParam; Refresh(); };
		}

		private void OnClickSort()
		{
			// The current sort option, which may be null, seeds the sort popup.
			var popup = UIManager.Instance.Popup<PlayerSortPopup>().Open(sortOption);
			popup.OnOK = (PopupState p) => { this.sortOption = popup.ResultParam; Refresh(); };
		}
	}
}
