/*
 * Explains the help request for a facility under construction. It shows the slot title, ability,
 * level, remaining build time and the names of friends already asked, counts down once per second,
 * and closes when the build finishes. Open stores the slot, the facility and the asked-friend
 * list, shows the popup and calls Refresh. The request button, enabled while fewer than
 * maxhelpcount friends are asked, fetches the friend list and opens TFHelpCallFriendPopup. When
 * that popup closes, Init fetches the asked-friend list again and Refresh redraws.
 */
using System.Collections.Generic;
using HRBall.DataModel;
using Valvador.Http;
using Valvador.NGUI;
using Valvador.UI;
using System.Collections;
using UnityEngine;

namespace HRBall.Popup
{
	/// <summary>
	/// チーム施設工事手伝い呼び出し説明ポップアップ
	/// </summary>
	public class TFHelpCallPopup : NGUIPopup
	{
		List<BuildAssistProgress> assistedfriend = null;
		List<Friend> friendlist = null;
		TeamFacility teamfacility = null; 
		TeamFacilitySlot teamfacilityslot;

		/// <summary>
		/// Caps the number of asked friends, and also sets how many RequestList rows OnShow clears
		/// (Friend1 to Friend6).
		/// </summary>
		int maxhelpcount = 6;

		/// <summary>
		/// レイヤー
		/// </summary>
		public override UILayerTypes LayerType
		{
			get { return UILayerTypes.Popup; }
		}

		/// <summary>
		/// ポップアップを開く
		/// </summary>
		public PopupState Open(TeamFacilitySlot slot,TeamFacility facility,List<BuildAssistProgress> assistedfriendlist,bool isbatter)
		{
			SoundManager.Instance.PlaySoundByKey("SHOW_TF");
			teamfacilityslot = slot;
			teamfacility = facility;
			assistedfriend = assistedfriendlist;
			ShowPopup();
			Refresh();
			return state;
		}

		/// <summary>
		/// 初回表示処理
		/// </summary>
		protected override void OnFirstShow()
		{
		}

		/// <summary>
		/// 表示
		/// </summary>
		protected override void OnShow()
		{
			for (int i = 0; i < maxhelpcount; i++)
			{
				// Row names are one-based, so i = 0 targets RequestList/Friend1/Label.
				Find<UILabel>("RequestList/{0}/Label", "Friend" + (i + 1).ToString()).text  = string.Empty;
			}
		}

		/// <summary>
		/// ポップアップを初期化する
		/// </summary>
		void Init()
		{
			StartCoroutine("GetAssistedFriendList"); 
		}

		/// <summary>
		/// ポップアップをリフレッシュする
		/// </summary>
		void Refresh()
		{
			string title = TeamFacilitySlotUtils.IsBatter(teamfacilityslot) ? Localization.Get("teamFacility_batter_empty") : Localization.Get("teamFacility_pitcher_empty");
			// Strips every non-digit from the slot's enum name so only its digits fill the title;
			// a name whose only digits are 12 yields 12.
			var re = new System.Text.RegularExpressions.Regex(@"\D");
			Find<UILabel>("Frame/Title").text = string.Format(title,
			                                                  re.Replace(teamfacilityslot.ToString(), string.Empty));
			Find<UILabel>("Explain/Level/Level").text =I18nUtils.GetAbilityNameFromTeamFacilityType(teamfacility.type);
			Find<UILabel>("Explain/Level/Label").text = string.Format("Lv." + teamfacility.level.ToString());
			// The button, its label style and its effect all switch off once maxhelpcount friends
			// are asked, as with 6 of 6.
			Find<UIButton>("RequestBtn").isEnabled = assistedfriend.Count < maxhelpcount;
			LableStyles.ButtonGrayed4(Find<UILabel>("RequestBtn/Label"),assistedfriend.Count < maxhelpcount);
			// エフェクトも切る
			Find<EffectManager>("RequestBtn").Set(assistedfriend.Count < maxhelpcount);
			SetRemainSecond(Find<UILabel>("Explain/Time/Label"), teamfacility.BuildRemainSecond);
			for (int i = 0; i < assistedfriend.Count; i++)
			{
				// Names fill the rows in list order, starting at Friend1.
				Find<UILabel>("RequestList/{0}/Label", "Friend" + (i + 1).ToString()).text  = assistedfriend[i].friendTeamName;
			}
			StartCoroutine("BuildCounting");
		}

		/// <summary>
		/// 工事経過時間カウント
		/// </summary>
		IEnumerator BuildCounting()
		{
			// Waits one second and redraws from the facility's current BuildRemainSecond, then
			// restarts itself while time remains. At zero or below it closes the popup.
			yield return new WaitForSeconds(1);
			SetRemainSecond(Find<UILabel>("Explain/Time/Label"), teamfacility.BuildRemainSecond);
			if (0 < teamfacility.BuildRemainSecond)
			{
				StartCoroutine("BuildCounting");
			}
			else
			{
				Close();
				yield return null;
			}
		}

		/// <summary>
		/// 残り時間を入れ込む
		/// </summary>
		void SetRemainSecond(UILabel label, long remainSecond)
		{
			string RemainedTime = string.Empty;
			// Zero or negative time leaves the label empty. Below an hour only the largest unit is
			// shown: 45 s uses text07 with 45, 125 s uses text08 with 2 and drops the seconds, and
			// 3725 s uses text09 with 1 and 2.
			if (0 < remainSecond)
			{
				long hour = remainSecond / 3600;
				long minute = (remainSecond % 3600) / 60;
				long second = (remainSecond % 3600) % 60;

				if (hour == 0 && minute == 0)
				{
					RemainedTime = string.Format(Localization.Get("teamFacility_friend_common_training_text07"), second);
				}
				else if (hour == 0 && minute != 0)
				{
					RemainedTime = string.Format(Localization.Get("teamFacility_friend_common_training_text08"), minute);
				}
				else 
				{
					RemainedTime = string.Format(Localization.Get("teamFacility_friend_common_training_text09"), hour, minute);
				}

			}
			label.text = RemainedTime;
		}

		/// <summary>
		/// ヘルプ要求ボタンクリック
		/// </summary>
		public void OnClickRequestBtn()
		{
			StartCoroutine("GetFriendList");
		}

		/// <summary>
		/// フレンドリスト要求
		/// </summary>
		IEnumerator GetFriendList()
		{
			using (HttpRequest request = new HttpRequest(PlayerPrefsExt.token.Value, "player/" + PlayerPrefsExt.playerId.Value + "/list_friends/", HttpRequest.RequestType.GET))
			{
				System.Action<HttpRequest> onLoading = _ =>
				{
					Loading = true;
				};
				System.Action<HttpRequest> onLoaded = _ =>
				{
					Loading = false;

				};
				onLoading(request);
				yield return request.Send();
				onLoaded(request);

				if (request.IsError)
				{
					HRBall.Common.HRBallUIManager.HandleHttpError(request);
					yield break;
				}
				
				friendlist = request.DictPrm<List<Friend>>("friends");
				TFHelpCallFriendPopup popup = UIManager.Instance.Popup<TFHelpCallFriendPopup>();
				PopupState state = popup.Open(friendlist,teamfacilityslot);
				// When the friend popup closes, whether after a help call or not, the assisted
				// list is fetched again so the button and names stay current.
				state.OnClose = p =>
				{
					Init();
				};

			}
		}

		/// <summary>
		/// ヘルプ要求したフレンド一覧要求
		/// </summary>
		IEnumerator GetAssistedFriendList()
		{
			using (HttpRequest request = new HttpRequest(PlayerPrefsExt.token.Value, "player/" + PlayerPrefsExt.playerId.Value + "/get_facility_assist/" + (int)teamfacilityslot, HttpRequest.RequestType.GET))
			{
				System.Action<HttpRequest> onLoading = _ =>
				{
					Loading = true;
				};
				System.Action<HttpRequest> onLoaded = _ =>
				{
					Loading = false;
				};
				onLoading(request);
				yield return request.Send();
				onLoaded(request);

				if (request.IsError)
				{
					HRBall.Common.HRBallUIManager.HandleHttpError(request);
					yield break;
				}

				// The fresh list replaces the one given to Open, and Refresh redraws from it.
				assistedfriend = request.DictPrm<List<BuildAssistProgress>>("facilityAssistProgress");
				Refresh();
			}
		}
	}
}
