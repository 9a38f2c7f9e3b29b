/*
 * Shows the end-of-season result of a single league run: the regular-season rank and record, the
 * post-season outcome and the rank rewards, revealed one stage at a time. Open stores the schedule
 * and its finish info, picks a jingle, shows the popup and calls Init, which fills every panel
 * first and then starts the first reveal step. EffectLeague, EffectPostSeason and EffectReward
 * each move the reveal forward one step by checking which objects are already active, so they rely
 * on OnShow deactivating everything beforehand. The close button is shown disabled after the typed
 * comment, and this class enables it again only when the mission and fame popups opened from
 * DrawMission have closed.
 */
namespace HRBall.Popup {
	using UnityEngine;
	using System.Collections;
	using Valvador.NGUI;
	using Valvador.UI;
	using HRBall.DataModel;

	public class SingleLeagueRewardPopup : NGUIPopup {
		/// <summary>
		/// Both fields are set by Open and read by every Draw and Effect method, so none of those
		/// may run before Open.
		/// </summary>
		SingleLeagueSchedule singleLeagueSchedule;
		SingleLeagueFinishInfo singleLeagueFinishInfo;

		/// <summary>
		///ポップアップを表示する
		/// </summary>
		public PopupState Open(SingleLeagueSchedule singleLeagueSchedule) {
			this.singleLeagueSchedule = singleLeagueSchedule;
			singleLeagueFinishInfo = singleLeagueSchedule.finishInfo;

			// Only the series value "REGULAR" plays SINGLE_LEAGUEEND_02; every other series,
			// including unknown ones, plays SINGLE_LEAGUEEND_01.
			GetComponent<CustomPlaySound>().key = (singleLeagueFinishInfo.series == "REGULAR") ? "SINGLE_LEAGUEEND_02" : "SINGLE_LEAGUEEND_01";

			ShowPopup();
			// Init must come after the fields are stored, because it reads both of them.
			Init();

			return state;
		}

		/// <summary>
		/// Rewinds every reveal tween and stops all four trophy effects, so the next Open starts
		/// from the first frame with no particles left running.
		/// </summary>
		protected override void OnResult(PopupResults result) {
			//リセット
			Find<TweenAlpha>("League/Trophy").ResetToBeginning();
			Find<TweenPosition>("League/Label").ResetToBeginning();
			Find<TweenAlpha>("PostSeason/Trophy").ResetToBeginning();
			Find<TweenPosition>("PostSeason/Fail").ResetToBeginning();
			Find<TweenPosition>("PostSeason/Label").ResetToBeginning();
			Find<TweenPosition>("Reward/League").ResetToBeginning();
			Find<TweenPosition>("Reward/PostSeason").ResetToBeginning();
			Find<TweenAlpha>("Reward/Comment").ResetToBeginning();
			Find<TweenPosition>("Frame/Close").ResetToBeginning();
			Find<EffectManager>("League/Trophy/EffectOnce").Set(false);
			Find<EffectManager>("League/Trophy/EffectLoop").Set(false);
			Find<EffectManager>("PostSeason/Trophy/EffectOnce").Set(false);
			Find<EffectManager>("PostSeason/Trophy/EffectLoop").Set(false);

			base.OnResult(result);
		}

		/// <summary>
		/// Every reveal object starts inactive because the Effect methods decide the next step from
		/// activeSelf. Reveal order would break if one were left active from an earlier showing.
		/// </summary>
		protected override void OnShow() {
			Find("League/Trophy").SetActive(false);
			Find("League/Label").SetActive(false);
			Find("PostSeason/Trophy").SetActive(false);
			Find("PostSeason/Fail").SetActive(false);
			Find("PostSeason/Label").SetActive(false);
			Find("Reward/League").SetActive(false);
			Find("Reward/PostSeason").SetActive(false);
			Find("Reward/Comment").SetActive(false);
			Find("Frame/Close").SetActive(false);

			// The tweens are re-enabled here, so each one plays again when its object is
			// activated.
			Find<TweenAlpha>("League/Trophy").enabled = true;
			Find<TweenPosition>("League/Label").enabled = true;
			Find<TweenAlpha>("PostSeason/Trophy").enabled = true;
			Find<TweenPosition>("PostSeason/Fail").enabled = true;
			Find<TweenPosition>("PostSeason/Label").enabled = true;
			Find<TweenPosition>("Reward/League").enabled = true;
			Find<TweenPosition>("Reward/PostSeason").enabled = true;
			Find<TweenPosition>("Frame/Close").enabled = true;
			Find<TweenAlpha>("Reward/Comment").enabled = true;
		}

		void Init() {
			//タイトル初期化
			if (singleLeagueSchedule.difficulty == HRBall.DataModel.SingleLeagueDifficultyEnum.HARD) {
				Find<UILabel>("Frame/Title/Label").text = Localization.Get("singleLeague_leagueEnd_title01");
			}
			else if (singleLeagueSchedule.difficulty == HRBall.DataModel.SingleLeagueDifficultyEnum.NORMAL) {
				Find<UILabel>("Frame/Title/Label").text = Localization.Get("singleLeague_leagueEnd_title02");
			}
			else {
				Find<UILabel>("Frame/Title/Label").text = Localization.Get("singleLeague_leagueEnd_title03");
			}

			//リーグ版初期化
			DrawLeague();
			//ポストシーズン初期化
			DrawPostSeason();
			//報酬初期化
			DrawReward();

			//リーグ版アニメーション開始
			EffectLeague();
		}

		//リーグ版
		void DrawLeague() {
			// The label is put back to its default position on every draw, because a rank-1 result
			// shifts it and the popup object is reused.
			Find<Transform>("League/Trophy/Label").localPosition = new Vector3(0, 21);
			Find<UILabel>("League/Trophy/Label").text = singleLeagueFinishInfo.regularLeagueRank.ToString();

			Find<UILabel>("League/Label").text = string.Format(Localization.Get("singleLeague_leagueEnd_text01"),  singleLeagueFinishInfo.regularLeagueWin, singleLeagueFinishInfo.regularLeagueLoss, singleLeagueFinishInfo.regularLeagueTie);
			Find<UILabel>("League/Label/Label").text = string.Format(Localization.Get("singleLeague_leagueEnd_text02"),  string.Format("{0:.##0}", singleLeagueFinishInfo.regularWinRate));
			// Rank 1 and 2 get their own trophy textures, and any other rank, including
			// out-of-range values, uses Trophy_3.
			if (singleLeagueFinishInfo.regularLeagueRank == 1) {
				Find<UITexture>("League/Trophy").mainTexture 
					= Valvador.SingletonMonoBehaviour<Valvador.Resource.ResourceLoader>.Instance.LoadFrom<Texture>("game", "Trophy_1");
				Find<Transform>("League/Trophy/Label").localPosition = new Vector3(-4, 21);
			}
			else if (singleLeagueFinishInfo.regularLeagueRank == 2) {
				Find<UITexture>("League/Trophy").mainTexture 
					= Valvador.SingletonMonoBehaviour<Valvador.Resource.ResourceLoader>.Instance.LoadFrom<Texture>("game", "Trophy_2");
			}
			else {
				Find<UITexture>("League/Trophy").mainTexture 
					= Valvador.SingletonMonoBehaviour<Valvador.Resource.ResourceLoader>.Instance.LoadFrom<Texture>("game", "Trophy_3");
			}
		}

		//ポストシーズン
		void DrawPostSeason() {
			// The Fail panel is moved back to x = 720 on every draw, whatever the series.
			Find<Transform>("PostSeason/Fail").localPosition = new Vector3(720, 0, 0);
			// Only "JS" fills the post-season record and trophy. "PO", "SPO" and any other value
			// set only the Fail label text, with the "else" branch catching unknown series.
			if (singleLeagueFinishInfo.series == "JS") {
				Find<UILabel>("PostSeason/Label").text = string.Format(Localization.Get("singleLeague_leagueEnd_text01"),  singleLeagueFinishInfo.postSeasonWin, singleLeagueFinishInfo.postSeasonLoss, singleLeagueFinishInfo.postSeasonTie);

				// A post-season rank of 1 gets Championship_01, and any other rank gets
				// Championship_02.
				if (singleLeagueFinishInfo.postSeasonRank == 1) {
					Find<UITexture>("PostSeason/Trophy").mainTexture 
						= Valvador.SingletonMonoBehaviour<Valvador.Resource.ResourceLoader>.Instance.LoadFrom<Texture>("game", "Championship_01");
				}
				else {
					Find<UITexture>("PostSeason/Trophy").mainTexture 
						= Valvador.SingletonMonoBehaviour<Valvador.Resource.ResourceLoader>.Instance.LoadFrom<Texture>("game", "Championship_02");
				}
			}
			else if (singleLeagueFinishInfo.series == "PO") {
				Find<UILabel>("PostSeason/Fail/Label").text = Localization.Get("singleLeague_leagueEnd_result01");
			}
			else if (singleLeagueFinishInfo.series == "SPO") {
				Find<UILabel>("PostSeason/Fail/Label").text = Localization.Get("singleLeague_leagueEnd_result02");
			}
			else {
				Find<UILabel>("PostSeason/Fail/Label").text = Localization.Get("singleLeague_leagueEnd_result03");
			}
		}

		//報酬
		void DrawReward() {
			// Each reward panel is filled only when its reward exists. EffectReward uses the same
			// null checks to decide which panels to show.
			if (singleLeagueFinishInfo.regularRankReward != null) {
				Find<UITexture>("Reward/League/Item").mainTexture 
					= Valvador.SingletonMonoBehaviour<Valvador.Resource.ResourceLoader>.Instance.LoadFrom<Texture>("item", singleLeagueFinishInfo.regularRankReward.resourceInfo.imageSmallFileName);
				Find<UILabel>("Reward/League/Name").Text("{0} x{1}", singleLeagueFinishInfo.regularRankReward.resourceInfo.itemNameJp, singleLeagueFinishInfo.regularRankReward.amount);
				Find<UILabel>("Reward/League/Desc").text = singleLeagueFinishInfo.regularRankReward.resourceInfo.description;
			}
			if (singleLeagueFinishInfo.postSeasonRankReward != null) {
				Find<UITexture>("Reward/PostSeason/Item").mainTexture 
					= Valvador.SingletonMonoBehaviour<Valvador.Resource.ResourceLoader>.Instance.LoadFrom<Texture>("item", singleLeagueFinishInfo.postSeasonRankReward.resourceInfo.imageSmallFileName);
				Find<UILabel>("Reward/PostSeason/Name").Text("{0} x{1}", singleLeagueFinishInfo.postSeasonRankReward.resourceInfo.itemNameJp, singleLeagueFinishInfo.postSeasonRankReward.amount);
				Find<UILabel>("Reward/PostSeason/Desc").text = singleLeagueFinishInfo.postSeasonRankReward.resourceInfo.description;
			}
		}

		public void DrawMission() {
			// The coroutine is started by its string name.
			StartCoroutine("OpenMission");
		}

		IEnumerator OpenMission() {
			yield return new WaitForSeconds(0.5f);
			// After a half-second pause, the mission popup opens. Its close opens the fame-reward
			// popup, and that popup's close enables the Close button, so the three happen strictly
			// in that order.
			PopupState popup = UIManager.Instance.Popup<SingleLeagueMissionPopup>().Open(singleLeagueSchedule.singleLeagueMissions, true);
			
			popup.OnClose = (PopupState p) => {
				PopupState fame = UIManager.Instance.Popup<SingleLeagueRewardFamePopup>().Open(singleLeagueSchedule.finishInfo.teamFameReward);
				
				fame.OnClose = (PopupState t) => {
					Valvador.NGUI.NGUIUtils.IsEnabled(Find<UIButton>("Frame/Close"), true);
				};
			};
		}

		/// <summary>
		/// Each call moves one step forward. The first shows the trophy and fires its one-shot
		/// effect, the second shows the record label, and once both are active, control passes to
		/// EffectPostSeason.
		/// </summary>
		public void EffectLeague() {
			if (!Find("League/Trophy").activeSelf && !Find("League/Label").activeSelf) {
				Find<EffectManager>("League/Trophy/EffectOnce").Set(true);
				Find("League/Trophy").SetActive(true);
			}
			else if (Find("League/Trophy").activeSelf && !Find("League/Label").activeSelf) {
				Find("League/Label").SetActive(true);
			}
			else if (Find("League/Trophy").activeSelf && Find("League/Label").activeSelf) {
				EffectPostSeason();
			}
		}

		public void EffectPostSeason() {
			// For "JS" the first post-season element is the trophy, and for any other series it is
			// the Fail panel, so this flag tracks whichever one that series shows.
			bool FailOrTrophyActive =  (singleLeagueFinishInfo.series == "JS")
										?  Find("PostSeason/Trophy").activeSelf
										:  Find("PostSeason/Fail").activeSelf;

			// The league trophy's looping effect is switched on each time this runs, so it keeps
			// playing for the rest of the reveal.
			Find<EffectManager>("League/Trophy/EffectLoop").Set(true);

			// The one-shot trophy effect is set even for non-JS series, where the trophy object
			// stays inactive.
			if (!FailOrTrophyActive && !Find("PostSeason/Label").activeSelf) {
				Find("PostSeason/Trophy").SetActive(singleLeagueFinishInfo.series == "JS");
				Find("PostSeason/Fail").SetActive(singleLeagueFinishInfo.series != "JS");
				Find<EffectManager>("PostSeason/Trophy/EffectOnce").Set(true);
			}
			else if (FailOrTrophyActive && !Find("PostSeason/Label").activeSelf) {
				// Only "JS" has a record label to show. For other series the label stays inactive,
				// so this branch matches again on every later call and goes straight to
				// EffectReward each time.
				Find("PostSeason/Label").SetActive(singleLeagueFinishInfo.series == "JS");
				if (singleLeagueFinishInfo.series != "JS") {
					EffectReward();
				}
			}
			else if (FailOrTrophyActive && Find("PostSeason/Label").activeSelf) {
				EffectReward();
			}
		}

		public void EffectReward() {
			Find<EffectManager>("PostSeason/Trophy/EffectLoop").Set(true);

			// Panels appear only for rewards that exist, and the comment box appears only when
			// there are none, for example a run with no regular or post-season reward shows only
			// the comment.
			Find("Reward/League").SetActive(singleLeagueFinishInfo.regularRankReward != null);
			Find("Reward/PostSeason").SetActive(singleLeagueFinishInfo.postSeasonRankReward != null);
			Find("Reward/Comment").SetActive(singleLeagueFinishInfo.regularRankReward == null && singleLeagueFinishInfo.postSeasonRankReward == null);
		}

		public void EffectMent() {
			StartCoroutine(PlayAnimation(Localization.Get("singleLeague_teamRecord_chara10")));
		}

		public void EffectCloseBtn() {
			// The button is made visible here but left disabled. The callback in OpenMission is
			// what enables it afterwards.
			Find("Frame/Close").SetActive(true);
			Valvador.NGUI.NGUIUtils.IsEnabled(Find<UIButton>("Frame/Close"), false);
		}

		/// <summary>
		/// Types the text one character every 0.03 seconds: "abc" shows "a", then "ab", then "abc"
		/// after about 0.09 seconds, and then the close button appears. An empty string shows the
		/// button at once.
		/// </summary>
		IEnumerator PlayAnimation(string ment) {
			int mentCount = ment.Length;
			Find<UILabel>("Reward/Comment/TextBox/Label").text = string.Empty;
			for (int i = 0; i < mentCount; i++) {
				yield return new WaitForSeconds(.03f);
				Find<UILabel>("Reward/Comment/TextBox/Label").text = ment.Substring(0, i + 1);
			}
			EffectCloseBtn();
		}

	}
}
