/*
 * Shows a single-league progress popup. It picks one of three panels (regular season, post-season
 * bracket, final series) from the schedule and fills its labels, team logos and reward area. When
 * the schedule carries finish data, it then plays a chain of NGUI tweens whose finish callbacks
 * are named by string. Open stores the schedule and calls SetProgress, which sets seasonType and
 * calls one Draw method. On the finished path, TweenReward starts a chain of Tween*, Delay* and
 * Set*Effect steps. The chain ends in OpenRewardPopup and then the SingleLeagueProgressReward
 * coroutine, which opens the reward popup and re-enables Close.
 */
using HRBall.DataModel;
using Valvador;
using Valvador.NGUI;
using Valvador.Resource;
using Valvador.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
namespace HRBall.Popup
{
	public class SingleLeagueProgressPopup : NGUIPopup
	{
		/// <summary>
		/// Besides picking the panel, the member names are turned into callback names by
		/// TweenReward ("Tween" + name). Renaming Regular, PlayOff or JapanSeries therefore
		/// silently breaks the tween chain. SubPlayOff is routed by a direct call instead.
		/// </summary>
		private enum SeasonType
		{
			Regular,
			SubPlayOff,
			PlayOff,
			JapanSeries
		}
		/// <summary>
		/// Set by Open before anything is drawn. Every Draw, Tween and coroutine method reads it,
		/// so none of them may run before Open.
		/// </summary>
		private SingleLeagueSchedule schedule;
		/// <summary>
		/// Written only by SetProgress. It is read later by DrawPostSeason, DrawPostSeasonResult
		/// and TweenReward to choose branches and callback names.
		/// </summary>
		private SingleLeagueProgressPopup.SeasonType seasonType;
		public SingleLeagueProgressPopup()
		{
		}
		/// <summary>
		/// When the tutorial is at the single-league start step, it reuses the tutorial popup,
		/// opening it only if it is not already active. It then points the tutorial's touch target
		/// at the Close collider. The schedule must be stored before SetProgress, because every
		/// draw step reads it.
		/// </summary>
		public PopupState Open(SingleLeagueSchedule schedule)
		{
			if (CommonData.user.tutorialStep == TutorialStep.SINGLE_LEAGUE_GAME_START)
			{
				TutorialPopup tutorialPopup = UIManager.Instance.Popup<TutorialPopup>();
				if (!TutorialPopup.IsActive)
				{
					tutorialPopup.Open();
				}
				tutorialPopup.AddMent("navi_03", "tutorial_scenario_singleLeague03", false);
				tutorialPopup.AddTouch(this.Find<BoxCollider>("Close"));
			}
			this.schedule = schedule;
			this.SetProgress();
			return base.ShowPopup();
		}
		/// <summary>
		/// Returns {wins, losses, ties} for findId over the given games, counting only games with
		/// isEndedGame set. A game is read from the home side when homeId equals findId and from
		/// the away side otherwise. Example: home 3 and away 1 with findId as the away team gives a
		/// loss. An empty list yields {0, 0, 0}.
		/// </summary>
		private int[] RoundScore(List<SingleLeagueGame> regularGames, long findId)
		{
			// The index order is 0 = wins, 1 = losses, 2 = ties; every caller formats the result
			// in that order.
			int[] score = new int[3];
			using (List<SingleLeagueGame>.Enumerator enumerator = regularGames.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					SingleLeagueGame game = enumerator.Current;
					// Any game whose homeId differs from findId takes awayScore as findId's score,
					// whether or not findId is the away team.
					int myScore = (game.homeId != findId) ? game.awayScore : game.homeScore;
					int otherScore = (game.homeId != findId) ? game.homeScore : game.awayScore;
					if (myScore > otherScore && game.isEndedGame)
					{
						score[0]++;
					}
					if (myScore < otherScore && game.isEndedGame)
					{
						score[1]++;
					}
					if (myScore == otherScore && game.isEndedGame)
					{
						score[2]++;
					}
				}
			}
			return score;
		}
		/// <summary>
		/// All three panel effects start switched off and Close starts disabled. Only the
		/// in-progress path re-enables Close here; the finished path leaves it disabled until
		/// SingleLeagueProgressReward runs at the end of the tween chain.
		/// </summary>
		private void SetProgress()
		{
			this.Find<EffectManager>("Regular/Regular/Effect").Set(false);
			this.Find<EffectManager>("Regular/PostSeason/Effect").Set(false);
			this.Find<EffectManager>("Regular/JapanSeries/Effect").Set(false);
			NGUIUtils.IsEnabled(this.Find<UIButton>("Close"), false);
			// Finished data names its stage by series string. "REGULAR", "SPO" and "PO" map
			// directly, and any other string falls through to JapanSeries.
			if (this.schedule.processingFinishData != null)
			{
				if (this.schedule.processingFinishData.series == "REGULAR")
				{
					this.seasonType = SingleLeagueProgressPopup.SeasonType.Regular;
				}
				else if (this.schedule.processingFinishData.series == "SPO")
				{
					this.seasonType = SingleLeagueProgressPopup.SeasonType.SubPlayOff;
				}
				else if (this.schedule.processingFinishData.series == "PO")
				{
					this.seasonType = SingleLeagueProgressPopup.SeasonType.PlayOff;
				}
				else
				{
					this.seasonType = SingleLeagueProgressPopup.SeasonType.JapanSeries;
				}
			}
			else
			{
				// In-progress data only marks "REGULAR" by string. Post-season stages are told
				// apart by matching progressGameId against the first game of each bracket list.
				if (this.schedule.processingData.series == "REGULAR")
				{
					this.seasonType = SingleLeagueProgressPopup.SeasonType.Regular;
				}
				else if (this.schedule.subPlayOffGames[0].gameId == this.schedule.progressGameId)
				{
					this.seasonType = SingleLeagueProgressPopup.SeasonType.SubPlayOff;
				}
				else if (this.schedule.playOffGames[0].gameId == this.schedule.progressGameId)
				{
					this.seasonType = SingleLeagueProgressPopup.SeasonType.PlayOff;
				}
				else
				{
					this.seasonType = SingleLeagueProgressPopup.SeasonType.JapanSeries;
				}
				// With no finish data there is no animation to wait for, so Close is usable
				// straight away.
				NGUIUtils.IsEnabled(this.Find<UIButton>("Close"), true);
			}
			// Exactly one root panel is active. PlayOff and SubPlayOff share the PostSeason panel
			// and are told apart inside DrawPostSeason.
			this.Find("Regular").SetActive(this.seasonType == SingleLeagueProgressPopup.SeasonType.Regular);
			this.Find("PostSeason").SetActive(this.seasonType == SingleLeagueProgressPopup.SeasonType.PlayOff || this.seasonType == SingleLeagueProgressPopup.SeasonType.SubPlayOff);
			this.Find("JapanSeries").SetActive(this.seasonType == SingleLeagueProgressPopup.SeasonType.JapanSeries);
			if (this.seasonType == SingleLeagueProgressPopup.SeasonType.Regular)
			{
				this.DrawRegular();
			}
			else if (this.seasonType == SingleLeagueProgressPopup.SeasonType.PlayOff || this.seasonType == SingleLeagueProgressPopup.SeasonType.SubPlayOff)
			{
				this.DrawPostSeason();
			}
			else
			{
				this.DrawJapanSeries();
			}
		}
		/// <summary>
		/// Highlights the regular-season step at full alpha and dims the later steps to 0.3. The
		/// finished branch fills the reward result and starts TweenReward. The in-progress branch
		/// shows the current round and lights the regular effect at once.
		/// </summary>
		private void DrawRegular()
		{
			this.Find<UILabel>("Regular/Regular").alpha = 1f;
			this.Find<UILabel>("Regular/PostSeason").alpha = 0.3f;
			this.Find<UILabel>("Regular/JapanSeries").alpha = 0.3f;
			this.Find("Regular/PostSeason/PostSeasonEffect").SetActive(false);
			// A record with no games played shows "-" instead of a rank. For example, 0-0-0 gives
			// "-".
			string rankText = (this.schedule.win + this.schedule.lose + this.schedule.tie <= 0) ? "-" : this.schedule.rank.ToString();
			this.Find<UILabel>("Regular/Regular/Label").text = string.Format("{0} {1}", string.Format(Localization.Get("singleLeague_teamInfo_text11"), this.schedule.win, this.schedule.lose, this.schedule.tie), string.Format(Localization.Get("singleLeague_teamInfo_text12"), rankText));
			if (this.schedule.processingFinishData != null)
			{
				// Rounds completed are the games played divided by 5 using integer division. For
				// example, 12 wins, 9 losses and 2 ties make 23 games, which gives round 4.
				int round = (this.schedule.win + this.schedule.lose + this.schedule.tie) / 5;
				this.Find<UILabel>("Regular/Title").text = string.Format(Localization.Get("singleLeague_progress_title02"), round, this.schedule.totalRound);
				this.Find<UILabel>("Reward/Condition").text = string.Format(Localization.Get("singleLeague_progress_title02"), round, this.schedule.totalRound);
				this.Find("Reward/Result").SetActive(true);
				// Until the completed-round count reaches totalRound, the score comes from
				// preRoundRegularGames. At the final round it comes from regularGames. For
				// example, with totalRound 6, 30 games gives 6 and selects regularGames, while 25
				// games gives 5 and selects preRoundRegularGames.
				int[] score = this.RoundScore(((this.schedule.win + this.schedule.lose + this.schedule.tie) / 5 != this.schedule.totalRound) ? this.schedule.preRoundRegularGames : this.schedule.regularGames, CommonData.team.userId);
				this.Find<UILabel>("Reward/Reward").text = string.Format(Localization.Get("singleLeague_teamInfo_text11"), score[0], score[1], score[2]);
				// The result sprite shows success or failure depending on rewardRecieve.
				this.Find<UISprite>("Reward/Result").spriteName = (this.schedule.processingFinishData.rewardRecieve ? "item_get_success" : "item_get_failure");
				this.Find<UITexture>("Reward/Item").mainTexture = SingletonMonoBehaviour<ResourceLoader>.Instance.LoadFrom<Texture>("item", this.schedule.processingFinishData.reward.resourceInfo.imageBigFileName);
				this.Find<UILabel>("Reward/Title").text = string.Format(Localization.Get("singleLeague_progress_subTitle01"), round, this.schedule.totalRound);
				this.TweenReward();
				return;
			}
			// The in-progress title uses currentRound rather than the games-played count.
			this.Find<UILabel>("Regular/Title").text = string.Format(Localization.Get("singleLeague_progress_title01"), this.schedule.currentRound, this.schedule.totalRound);
			this.Find<UILabel>("Reward/Condition").text = Localization.Get("singleLeague_progress_condition01");
			this.Find<UILabel>("Reward/Reward").text = Localization.Get("singleLeague_progress_reward01");
			this.Find("Reward/Result").SetActive(false);
			this.Find<UITexture>("Reward/Item").mainTexture = SingletonMonoBehaviour<ResourceLoader>.Instance.LoadFrom<Texture>("item", this.schedule.processingData.reward.resourceInfo.imageBigFileName);
			this.Find<UILabel>("Reward/Title").text = string.Format(Localization.Get("singleLeague_progress_subTitle01"), this.schedule.currentRound, this.schedule.totalRound);
			this.Find<EffectManager>("Regular/Regular/Effect").Set(true);
		}
		/// <summary>
		/// Dims the final and the three bracket nodes, then draws logos. PO takes the home team of
		/// the first playoff game, and SPO1 and SPO2 take the home and away teams of the first
		/// sub-playoff game. It marks whichever node is the user's team. On the finished path, only
		/// PlayOff shows a reward result sprite. SubPlayOff hides it, which matches TweenReward
		/// skipping the scale-in for that stage.
		/// </summary>
		private void DrawPostSeason()
		{
			this.Find<UILabel>("PostSeason/JS").alpha = 0.3f;
			this.Find<UISprite>("PostSeason/PO").alpha = 0.3f;
			this.Find<UISprite>("PostSeason/SPO1").alpha = 0.3f;
			this.Find<UISprite>("PostSeason/SPO2").alpha = 0.3f;
			this.Find("PostSeason/JapanSeriesEffect").SetActive(false);
			this.Find<UILabel>("Reward/Title").text = Localization.Get("singleLeague_progress_subTitle02");
			// The team lookup is by userId in gameTeams. It relies on playOffGames and
			// subPlayOffGames each having a first game whose teams appear in gameTeams.
			Team playOffTeam = this.schedule.gameTeams.Find((GameTeam p) => this.schedule.playOffGames[0].homeId == p.team.userId).team;
			SpriteStyles.LargeTeamLogo(this.Find<UISprite>("PostSeason/PO"), playOffTeam.preferedTeam.Value);
			Team subPlayOffHomeTeam = this.schedule.gameTeams.Find((GameTeam p) => this.schedule.subPlayOffGames[0].homeId == p.team.userId).team;
			SpriteStyles.LargeTeamLogo(this.Find<UISprite>("PostSeason/SPO1"), subPlayOffHomeTeam.preferedTeam.Value);
			Team subPlayOffAwayTeam = this.schedule.gameTeams.Find((GameTeam p) => this.schedule.subPlayOffGames[0].awayId == p.team.userId).team;
			SpriteStyles.LargeTeamLogo(this.Find<UISprite>("PostSeason/SPO2"), subPlayOffAwayTeam.preferedTeam.Value);
			this.Find("PostSeason/PO/My").SetActive(this.schedule.playOffGames[0].homeId == CommonData.team.userId);
			this.Find("PostSeason/SPO1/My").SetActive(this.schedule.subPlayOffGames[0].homeId == CommonData.team.userId);
			this.Find("PostSeason/SPO2/My").SetActive(this.schedule.subPlayOffGames[0].awayId == CommonData.team.userId);
			if (this.schedule.processingFinishData != null)
			{
				if (this.seasonType == SingleLeagueProgressPopup.SeasonType.PlayOff)
				{
					this.Find<UILabel>("PostSeason/Title").text = Localization.Get("singleLeague_progress_title06");
					int[] score = this.RoundScore(this.schedule.playOffGames, CommonData.team.userId);
					this.Find<UILabel>("Reward/Reward").text = string.Format(Localization.Get("singleLeague_teamInfo_text11"), score[0], score[1], score[2]);
					this.Find("Reward/Result").SetActive(true);
					this.Find<UILabel>("Reward/Condition").text = Localization.Get("singleLeague_progress_title06");
					this.Find<UISprite>("Reward/Result").spriteName = (this.schedule.processingFinishData.rewardRecieve ? "item_get_success" : "item_get_failure");
				}
				else if (this.seasonType == SingleLeagueProgressPopup.SeasonType.SubPlayOff)
				{
					this.Find<UILabel>("PostSeason/Title").text = Localization.Get("singleLeague_progress_title04");
					int[] subScore = this.RoundScore(this.schedule.subPlayOffGames, CommonData.team.userId);
					this.Find<UILabel>("Reward/Condition").text = Localization.Get("singleLeague_progress_title04");
					this.Find<UILabel>("Reward/Reward").text = string.Format(Localization.Get("singleLeague_teamInfo_text11"), subScore[0], subScore[1], subScore[2]);
					this.Find("Reward/Result").SetActive(false);
				}
				// For SubPlayOff this only resets the bracket lines and logos. TweenSubPlayOff
				// later animates the actual outcome.
				this.DrawPostSeasonResult();
				this.Find<UITexture>("Reward/Item").mainTexture = SingletonMonoBehaviour<ResourceLoader>.Instance.LoadFrom<Texture>("item", this.schedule.processingFinishData.reward.resourceInfo.imageBigFileName);
				this.TweenReward();
				return;
			}
			// In-progress PlayOff draws the settled sub-playoff result statically. In-progress
			// SubPlayOff lights both sub-playoff logos, since neither side has advanced yet.
			if (this.seasonType == SingleLeagueProgressPopup.SeasonType.PlayOff)
			{
				this.Find<UILabel>("PostSeason/Title").text = Localization.Get("singleLeague_progress_title05");
				this.DrawPostSeasonResult();
			}
			else if (this.seasonType == SingleLeagueProgressPopup.SeasonType.SubPlayOff)
			{
				this.Find<UILabel>("PostSeason/Title").text = Localization.Get("singleLeague_progress_title03");
				this.Find<UISprite>("PostSeason/SPO1").alpha = 1f;
				this.Find<UISprite>("PostSeason/SPO2").alpha = 1f;
				this.ResetPostSeasonLine();
			}
			this.Find<UILabel>("Reward/Condition").text = Localization.Get("singleLeague_progress_condition03");
			this.Find<UILabel>("Reward/Reward").text = Localization.Get("singleLeague_progress_reward01");
			this.Find("Reward/Result").SetActive(false);
			this.Find<UITexture>("Reward/Item").mainTexture = SingletonMonoBehaviour<ResourceLoader>.Instance.LoadFrom<UnityEngine.Texture>("item", this.schedule.processingData.reward.resourceInfo.imageBigFileName);
		}
		/// <summary>
		/// Resets the five series lines to the dim blue colour. It draws the user's logo and the
		/// opponent's logo. The opponent is the team in gameTeams that is not the user but appears
		/// in the first Japan Series game. The finished branch fills the reward result and starts
		/// TweenReward, and TweenJapanSeries later colours the winner.
		/// </summary>
		private void DrawJapanSeries()
		{
			this.Find<UILabel>("Reward/Title").text = Localization.Get("singleLeague_progress_subTitle03");
			this.Find<UISprite>("JapanSeries/MyLine").color = new Color32(0, 176, 255, 128);
			this.Find<UISprite>("JapanSeries/OtherLine").color = new Color32(0, 176, 255, 128);
			this.Find<UISprite>("JapanSeries/MyWinLine").color = new Color32(0, 176, 255, 128);
			this.Find<UISprite>("JapanSeries/OtherWinLine").color = new Color32(0, 176, 255, 128);
			this.Find<UISprite>("JapanSeries/WinLine").color = new Color32(0, 176, 255, 128);
			// The lookup requires japanSeriesGames to be non-empty and to contain a team other
			// than the user's.
			Team otherTeam = this.schedule.gameTeams.Find((GameTeam p) => p.team.userId != CommonData.team.userId && (p.team.userId == this.schedule.japanSeriesGames[0].homeId || p.team.userId == this.schedule.japanSeriesGames[0].awayId)).team;
			SpriteStyles.LargeTeamLogo(this.Find<UISprite>("JapanSeries/MyTeam"), CommonData.team.preferedTeam.Value);
			SpriteStyles.LargeTeamLogo(this.Find<UISprite>("JapanSeries/OtherTeam"), otherTeam.preferedTeam.Value);
			if (this.schedule.processingFinishData != null)
			{
				this.Find<UILabel>("JapanSeries/Title").text = Localization.Get("singleLeague_progress_title08");
				this.Find<UILabel>("Reward/Condition").text = Localization.Get("singleLeague_progress_title08");
				this.Find("Reward/Result").SetActive(true);
				int[] score = this.RoundScore(this.schedule.japanSeriesGames, CommonData.team.userId);
				this.Find<UILabel>("Reward/Reward").text = string.Format(Localization.Get("singleLeague_teamInfo_text11"), score[0], score[1], score[2]);
				this.Find<UISprite>("Reward/Result").spriteName = (this.schedule.processingFinishData.rewardRecieve ? "item_get_success" : "item_get_failure");
				this.Find<UITexture>("Reward/Item").mainTexture = SingletonMonoBehaviour<ResourceLoader>.Instance.LoadFrom<Texture>("item", this.schedule.processingFinishData.reward.resourceInfo.imageBigFileName);
				this.TweenReward();
				return;
			}
			this.Find<UILabel>("JapanSeries/Title").text = Localization.Get("singleLeague_progress_title07");
			this.Find<UILabel>("Reward/Condition").text = Localization.Get("singleLeague_progress_condition04");
			this.Find<UILabel>("Reward/Reward").text = Localization.Get("singleLeague_progress_reward01");
			this.Find("Reward/Result").SetActive(false);
			this.Find<UITexture>("Reward/Item").mainTexture = SingletonMonoBehaviour<ResourceLoader>.Instance.LoadFrom<Texture>("item", this.schedule.processingData.reward.resourceInfo.imageBigFileName);
		}
		/// <summary>
		/// Hides all four bracket scores, resets the lines and dims every node. Only for PlayOff
		/// does it then draw the settled sub-playoff result without animation. For SubPlayOff it
		/// leaves the bracket neutral, so the later tween has something to animate from.
		/// </summary>
		private void DrawPostSeasonResult()
		{
			long secondId;
			long thirdId;
			long advancedId;
			// The second- and third-ranked teams are found by finalRank. These are the two sides
			// of the sub-playoff.
			secondId = this.schedule.gameTeams.Find((GameTeam p) => p.finalRank == 2).team.userId;
			thirdId = this.schedule.gameTeams.Find((GameTeam p) => p.finalRank == 3).team.userId;
			this.Find("PostSeason/SPO1Score").SetActive(false);
			this.Find("PostSeason/SPO2Score").SetActive(false);
			this.Find("PostSeason/PO1Score").SetActive(false);
			this.Find("PostSeason/PO2Score").SetActive(false);
			this.ResetPostSeasonLine();
			this.Find<UISprite>("PostSeason/PO").alpha = 0.3f;
			this.Find<UISprite>("PostSeason/SPO1").alpha = 0.3f;
			this.Find<UISprite>("PostSeason/SPO2").alpha = 0.3f;
			if (this.seasonType == SingleLeagueProgressPopup.SeasonType.PlayOff)
			{
				this.Find("PostSeason/SPO1Score").SetActive(true);
				this.Find("PostSeason/SPO2Score").SetActive(true);
				// The score is counted from the second-ranked team's side. SPO1Score shows its
				// wins and SPO2Score shows its losses, which are the third-ranked team's wins;
				// ties are not shown.
				int[] score = this.RoundScore(this.schedule.subPlayOffGames, secondId);
				// Whichever of the two teams appears in the first playoff game advanced. If the
				// second-ranked team is absent, the third-ranked team is taken as the one that
				// advanced.
				advancedId = ((this.schedule.playOffGames[0].homeId == secondId || this.schedule.playOffGames[0].awayId == secondId) ? secondId : thirdId);
				this.Find<UILabel>("PostSeason/SPO1Score").text = string.Format("{0}{1}", score[0], Localization.Get("common_record_team_win"));
				this.Find<UILabel>("PostSeason/SPO2Score").text = string.Format("{0}{1}", score[1], Localization.Get("common_record_team_win"));
				// Red (255, 64, 64, 255) marks the path of the team that advanced. The translucent
				// blue (0, 176, 255, 128) is the default colour used throughout.
				this.Find<UISprite>("PostSeason/SPO1WinLine").color = ((advancedId == secondId) ? new Color32(255, 64, 64, 255) : new Color32(0, 176, 255, 128));
				this.Find<UISprite>("PostSeason/SPO2WinLine").color = ((advancedId == thirdId) ? new Color32(255, 64, 64, 255) : new Color32(0, 176, 255, 128));
				this.Find<UISprite>("PostSeason/SPO1Line").color = ((advancedId == secondId) ? new Color32(255, 64, 64, 255) : new Color32(0, 176, 255, 128));
				this.Find<UISprite>("PostSeason/SPO2Line").color = ((advancedId == thirdId) ? new Color32(255, 64, 64, 255) : new Color32(0, 176, 255, 128));
				this.Find<UISprite>("PostSeason/SPOLine").color = new Color32(255, 64, 64, 255);
				this.Find<UISprite>("PostSeason/POLine").color = new Color32(255, 64, 64, 255);
				this.Find<UISprite>("PostSeason/SPO1").alpha = ((advancedId == secondId) ? 1f : 0.3f);
				this.Find<UISprite>("PostSeason/SPO2").alpha = ((advancedId == thirdId) ? 1f : 0.3f);
				this.Find<UISprite>("PostSeason/PO").alpha = 1f;
			}
		}
		/// <summary>
		/// Puts every bracket line back to the default translucent blue. Draw methods call it
		/// before colouring a path red so that no stale highlight remains.
		/// </summary>
		private void ResetPostSeasonLine()
		{
			this.Find<UISprite>("PostSeason/SPO1Line").color = new Color32(0, 176, 255, 128);
			this.Find<UISprite>("PostSeason/SPO2Line").color = new Color32(0, 176, 255, 128);
			this.Find<UISprite>("PostSeason/SPO1WinLine").color = new Color32(0, 176, 255, 128);
			this.Find<UISprite>("PostSeason/SPO2WinLine").color = new Color32(0, 176, 255, 128);
			this.Find<UISprite>("PostSeason/SPOLine").color = new Color32(0, 176, 255, 128);
			this.Find<UISprite>("PostSeason/SPOWinLine").color = new Color32(0, 176, 255, 128);
			this.Find<UISprite>("PostSeason/POLine").color = new Color32(0, 176, 255, 128);
			this.Find<UISprite>("PostSeason/POWinLine").color = new Color32(0, 176, 255, 128);
			this.Find<UISprite>("PostSeason/JSLine").color = new Color32(0, 176, 255, 128);
		}
		/// <summary>
		/// Runs only on the finished path, because it reads processingFinishData. The item effect
		/// plays only when the reward was received. For every stage except SubPlayOff, the result
		/// sprite shrinks from scale 4 to 1 over 0.1 s after a 0.25 s delay. NGUI then calls
		/// "Tween" + seasonType on this object, for example TweenRegular.
		/// </summary>
		private void TweenReward()
		{
			this.Find<EffectManager>("Reward/Item").Set(this.schedule.processingFinishData.rewardRecieve);
			if (this.seasonType != SingleLeagueProgressPopup.SeasonType.SubPlayOff)
			{
				this.Find<Transform>("Reward/Result").localScale = new Vector3(4f, 4f, 4f);
				TweenScale tweenScale = TweenScale.Begin(base.Find("Reward/Result"), 0.1f, new Vector3(1f, 1f, 1f));
				tweenScale.delay = 0.25f;
				tweenScale.eventReceiver = base.gameObject;
				tweenScale.callWhenFinished = "Tween" + this.seasonType.ToString();
				tweenScale.ResetToBeginning();
				return;
			}
			// SubPlayOff has its result sprite hidden, so the scale is reset and the bracket tween
			// starts at once without waiting.
			this.Find<Transform>("Reward/Result").localScale = new Vector3(1f, 1f, 1f);
			this.TweenSubPlayOff();
		}
		/// <summary>
		/// A regular season that is not yet over, or a user finalRank above 3, only lights the
		/// regular effect and opens the reward popup. A top-three finish instead cross-fades the
		/// Regular label down to 0.3 and the PostSeason label up to 1. After that, the chain
		/// continues through DelayRegularEffect.
		/// </summary>
		private void TweenRegular()
		{
			if ((this.schedule.win + this.schedule.lose + this.schedule.tie) / 5 != this.schedule.totalRound)
			{
				this.Find<EffectManager>("Regular/Regular/Effect").Set(true);
				this.OpenRewardPopup();
				return;
			}
			// This needs the user's team to be present in gameTeams.
			if (this.schedule.gameTeams.Find((GameTeam p) => p.team.userId == CommonData.team.userId).finalRank > 3)
			{
				this.Find<EffectManager>("Regular/Regular/Effect").Set(true);
				this.OpenRewardPopup();
				return;
			}
			TweenAlpha tweenAlpha = TweenAlpha.Begin(base.Find("Regular/Regular"), 0.75f, 0.3f);
			tweenAlpha.delay = 0.5f;
			tweenAlpha.eventReceiver = base.gameObject;
			tweenAlpha.ResetToBeginning();
			// Only this second tween carries the callback. Both tweens share the same 0.5 s delay
			// and 0.75 s duration, so they finish together.
			TweenAlpha tweenAlpha2 = TweenAlpha.Begin(base.Find("Regular/PostSeason"), 0.75f, 1f);
			tweenAlpha2.delay = 0.5f;
			tweenAlpha2.eventReceiver = base.gameObject;
			tweenAlpha2.callWhenFinished = "DelayRegularEffect";
			tweenAlpha2.ResetToBeginning();
		}
		/// <summary>
		/// Animates the same sub-playoff outcome that DrawPostSeasonResult draws statically, using
		/// the same advancedId rule. Each colour and alpha tween lasts 0.5 s. Only the PO fade-in
		/// calls back, and it calls OpenRewardPopup.
		/// </summary>
		private void TweenSubPlayOff()
		{
			long secondId;
			long thirdId;
			long advancedId;
			secondId = this.schedule.gameTeams.Find((GameTeam p) => p.finalRank == 2).team.userId;
			thirdId = this.schedule.gameTeams.Find((GameTeam p) => p.finalRank == 3).team.userId;
			this.Find("PostSeason/SPO1Score").SetActive(true);
			this.Find("PostSeason/SPO2Score").SetActive(true);
			this.Find("PostSeason/PO1Score").SetActive(false);
			this.Find("PostSeason/PO2Score").SetActive(false);
			this.Find<UISprite>("PostSeason/SPOLine").color = new Color32(0, 176, 255, 128);
			// The score is counted from the second-ranked team's side, so SPO2Score shows that
			// team's losses as the third-ranked team's wins.
			int[] score = this.RoundScore(this.schedule.subPlayOffGames, secondId);
			advancedId = ((this.schedule.playOffGames[0].homeId == secondId || this.schedule.playOffGames[0].awayId == secondId) ? secondId : thirdId);
			this.Find<UILabel>("PostSeason/SPO1Score").text = string.Format("{0}{1}", score[0], Localization.Get("common_record_team_win"));
			this.Find<UILabel>("PostSeason/SPO2Score").text = string.Format("{0}{1}", score[1], Localization.Get("common_record_team_win"));
			TweenColor.Begin(base.Find("PostSeason/SPO1Line"), 0.5f, (advancedId == secondId) ? new Color32(255, 64, 64, 255) : new Color32(0, 176, 255, 128));
			TweenColor.Begin(base.Find("PostSeason/SPO2Line"), 0.5f, (advancedId == thirdId) ? new Color32(255, 64, 64, 255) : new Color32(0, 176, 255, 128));
			TweenColor.Begin(base.Find("PostSeason/SPO1WinLine"), 0.5f, (advancedId == secondId) ? new Color32(255, 64, 64, 255) : new Color32(0, 176, 255, 128));
			TweenColor.Begin(base.Find("PostSeason/SPO2WinLine"), 0.5f, (advancedId == thirdId) ? new Color32(255, 64, 64, 255) : new Color32(0, 176, 255, 128));
			TweenColor.Begin(base.Find("PostSeason/SPOLine"), 0.5f, new Color32(255, 64, 64, 255));
			TweenAlpha.Begin(base.Find("PostSeason/SPO1"), 0.5f, (advancedId == secondId) ? 1f : 0.3f);
			TweenAlpha.Begin(base.Find("PostSeason/SPO2"), 0.5f, (advancedId == thirdId) ? 1f : 0.3f);
			TweenAlpha tweenAlpha = TweenAlpha.Begin(base.Find("PostSeason/PO"), 0.5f, 1f);
			tweenAlpha.eventReceiver = base.gameObject;
			tweenAlpha.callWhenFinished = "OpenRewardPopup";
			tweenAlpha.ResetToBeginning();
		}
		/// <summary>
		/// Animates the playoff outcome. The top-ranked team plays the sub-playoff winner, and the
		/// finalist is whichever of them appears in the first Japan Series game. For example, if
		/// the first-ranked team is absent there, the finalist is the sub-playoff winner:
		/// SPOWinLine turns red, POWinLine stays blue and PO dims. The JS fade-in then calls
		/// DelayPlayOffEffect.
		/// </summary>
		private void TweenPlayOff()
		{
			long firstId;
			long secondId;
			long thirdId;
			long subWinnerId;
			long finalistId;
			firstId = this.schedule.gameTeams.Find((GameTeam p) => p.finalRank == 1).team.userId;
			secondId = this.schedule.gameTeams.Find((GameTeam p) => p.finalRank == 2).team.userId;
			thirdId = this.schedule.gameTeams.Find((GameTeam p) => p.finalRank == 3).team.userId;
			this.Find("PostSeason/SPO1Score").SetActive(true);
			this.Find("PostSeason/SPO2Score").SetActive(true);
			this.Find("PostSeason/PO1Score").SetActive(true);
			this.Find("PostSeason/PO2Score").SetActive(true);
			this.Find<UISprite>("PostSeason/JSLine").color = new Color32(0, 176, 255, 128);
			// PO1Score shows the first-ranked team's wins and PO2Score shows its losses.
			int[] score = this.RoundScore(this.schedule.playOffGames, firstId);
			subWinnerId = ((this.schedule.playOffGames[0].homeId == secondId || this.schedule.playOffGames[0].awayId == secondId) ? secondId : thirdId);
			// This requires japanSeriesGames to be non-empty by the time the playoff finish is
			// shown.
			finalistId = ((this.schedule.japanSeriesGames[0].homeId == firstId || this.schedule.japanSeriesGames[0].awayId == firstId) ? firstId : subWinnerId);
			this.Find<UILabel>("PostSeason/PO1Score").text = string.Format("{0}{1}", score[0], Localization.Get("common_record_team_win"));
			this.Find<UILabel>("PostSeason/PO2Score").text = string.Format("{0}{1}", score[1], Localization.Get("common_record_team_win"));
			TweenColor.Begin(base.Find("PostSeason/SPOWinLine"), 0.5f, (finalistId == subWinnerId) ? new Color32(255, 64, 64, 255) : new Color32(0, 176, 255, 128));
			TweenColor.Begin(base.Find("PostSeason/POWinLine"), 0.5f, (finalistId == firstId) ? new Color32(255, 64, 64, 255) : new Color32(0, 176, 255, 128));
			TweenColor.Begin(base.Find("PostSeason/JSLine"), 0.5f, new Color32(255, 64, 64, 255));
			// A sub-playoff logo stays lit only if its team went on to the final.
			TweenAlpha.Begin(base.Find("PostSeason/SPO1"), 0.5f, (finalistId == subWinnerId && subWinnerId == secondId) ? 1f : 0.3f);
			TweenAlpha.Begin(base.Find("PostSeason/SPO2"), 0.5f, (finalistId == subWinnerId && subWinnerId == thirdId) ? 1f : 0.3f);
			TweenAlpha.Begin(base.Find("PostSeason/PO"), 0.5f, (finalistId == firstId) ? 1f : 0.3f);
			TweenAlpha tweenAlpha = TweenAlpha.Begin(base.Find("PostSeason/JS"), 0.5f, 1f);
			tweenAlpha.eventReceiver = base.gameObject;
			tweenAlpha.callWhenFinished = "DelayPlayOffEffect";
			tweenAlpha.ResetToBeginning();
		}
		/// <summary>
		/// Shows the series score from the user's side. JS1Score gets the user's losses and
		/// JS2Score gets the user's wins. When finishInfo.postSeasonRank is 1, the user's lines
		/// turn red and the opponent's stay blue, with the opponent's logo dimmed; any other rank
		/// reverses this. The fade on MyTeam then calls OpenRewardPopup.
		/// </summary>
		private void TweenJapanSeries()
		{
			this.Find("JapanSeries/JS1Score").SetActive(true);
			this.Find("JapanSeries/JS2Score").SetActive(true);
			int[] score = this.RoundScore(this.schedule.japanSeriesGames, CommonData.team.userId);
			this.Find<UILabel>("JapanSeries/JS1Score").text = string.Format("{0}{1}", score[1], Localization.Get("common_record_team_win"));
			this.Find<UILabel>("JapanSeries/JS2Score").text = string.Format("{0}{1}", score[0], Localization.Get("common_record_team_win"));
			TweenColor.Begin(base.Find("JapanSeries/OtherWinLine"), 0.5f, (this.schedule.finishInfo.postSeasonRank == 1) ? new Color32(0, 176, 255, 128) : new Color32(255, 64, 64, 255));
			TweenColor.Begin(base.Find("JapanSeries/MyWinLine"), 0.5f, (this.schedule.finishInfo.postSeasonRank != 1) ? new Color32(0, 176, 255, 128) : new Color32(255, 64, 64, 255));
			TweenColor.Begin(base.Find("JapanSeries/OtherLine"), 0.5f, (this.schedule.finishInfo.postSeasonRank == 1) ? new Color32(0, 176, 255, 128) : new Color32(255, 64, 64, 255));
			TweenColor.Begin(base.Find("JapanSeries/MyLine"), 0.5f, (this.schedule.finishInfo.postSeasonRank != 1) ? new Color32(0, 176, 255, 128) : new Color32(255, 64, 64, 255));
			TweenColor.Begin(base.Find("JapanSeries/WinLine"), 0.5f, new Color32(255, 64, 64, 255));
			TweenAlpha.Begin(base.Find("JapanSeries/OtherTeam"), 0.5f, (this.schedule.finishInfo.postSeasonRank == 1) ? 0.3f : 1f);
			TweenAlpha tweenAlpha = TweenAlpha.Begin(base.Find("JapanSeries/MyTeam"), 0.5f, (this.schedule.finishInfo.postSeasonRank != 1) ? 0.3f : 1f);
			tweenAlpha.eventReceiver = base.gameObject;
			tweenAlpha.callWhenFinished = "OpenRewardPopup";
			tweenAlpha.ResetToBeginning();
		}
		/// <summary>
		/// Called by name through the tween callback. The coroutine is also started by its string
		/// name, so renaming either method breaks the chain.
		/// </summary>
		private void DelayRegularEffect()
		{
			base.StartCoroutine("SetDelayRegularEffect");
		}
		/// <summary>
		/// The 0.5 s pause separates the cross-fade from the post-season overlay.
		/// </summary>
		private IEnumerator SetDelayRegularEffect()
		{
			yield return new WaitForSeconds(0.5f);
			this.SetRegularEffect();
			yield break;
		}
		/// <summary>
		/// Without a received reward, the effect step is skipped and the chain goes straight to
		/// SingleLeagueProgressReward. OpenRewardPopup is bypassed there, because it only hides
		/// overlays that were never shown.
		/// </summary>
		private void DelayPlayOffEffect()
		{
			if (this.schedule.processingFinishData.rewardRecieve)
			{
				base.StartCoroutine("SetDelayPlayOffEffect");
				return;
			}
			base.StartCoroutine("SingleLeagueProgressReward");
		}
		private IEnumerator SetDelayPlayOffEffect()
		{
			yield return new WaitForSeconds(0.5f);
			this.SetPostSeasonEffect();
			yield break;
		}
		/// <summary>
		/// Plays the post-season sound and shows the "img_ps" overlay. It fades the overlay from
		/// visible to 0 over 1 s after a 1.5 s hold, then calls OpenRewardPopup.
		/// </summary>
		private void SetRegularEffect()
		{
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey("SHOW_SINGLE_POSTSEASON");
			this.Find<EffectManager>("Regular/PostSeason/Effect").Set(true);
			this.Find<UITexture>("Regular/PostSeason/PostSeasonEffect").mainTexture = SingletonMonoBehaviour<ResourceLoader>.Instance.LoadFrom<Texture>("game", "img_ps");
			this.Find("Regular/PostSeason/PostSeasonEffect").SetActive(true);
			TweenAlpha tweenAlpha = TweenAlpha.Begin(base.Find("Regular/PostSeason/PostSeasonEffect"), 1f, 0f);
			tweenAlpha.delay = 1.5f;
			tweenAlpha.eventReceiver = base.gameObject;
			tweenAlpha.callWhenFinished = "OpenRewardPopup";
			tweenAlpha.ResetToBeginning();
		}
		/// <summary>
		/// Does the same as SetRegularEffect, but with the "img_final" overlay on the bracket
		/// panel.
		/// </summary>
		private void SetPostSeasonEffect()
		{
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey("SHOW_SINGLE_POSTSEASON");
			this.Find<UITexture>("PostSeason/JapanSeriesEffect").mainTexture = SingletonMonoBehaviour<ResourceLoader>.Instance.LoadFrom<Texture>("game", "img_final");
			this.Find("PostSeason/JapanSeriesEffect").SetActive(true);
			TweenAlpha tweenAlpha = TweenAlpha.Begin(base.Find("PostSeason/JapanSeriesEffect"), 1f, 0f);
			tweenAlpha.delay = 1.5f;
			tweenAlpha.eventReceiver = base.gameObject;
			tweenAlpha.callWhenFinished = "OpenRewardPopup";
			tweenAlpha.ResetToBeginning();
		}
		/// <summary>
		/// Hides both overlays whichever path led here, then starts the final coroutine by name.
		/// </summary>
		private void OpenRewardPopup()
		{
			this.Find("Regular/PostSeason/PostSeasonEffect").SetActive(false);
			this.Find("PostSeason/JapanSeriesEffect").SetActive(false);
			base.StartCoroutine("SingleLeagueProgressReward");
		}
		/// <summary>
		/// After a 1 s pause, it opens the reward popup only when the reward was received. It
		/// re-enables Close in every case, which is the only point where Close comes back on the
		/// finished path.
		/// </summary>
		private IEnumerator SingleLeagueProgressReward()
		{
			yield return new WaitForSeconds(1f);
			if (this.schedule.processingFinishData.rewardRecieve)
			{
				UIManager.Instance.Popup<SingleLeagueProgressRewardPopup>().Open(this.schedule.processingFinishData.reward);
			}
			NGUIUtils.IsEnabled(this.Find<UIButton>("Close"), true);
			yield break;
		}
	}
}
