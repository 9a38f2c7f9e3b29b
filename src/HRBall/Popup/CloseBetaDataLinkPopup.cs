/*
 * Shows what a player carries over from the closed beta, namely paid diamonds, players, items and
 * titles, and sends a claim request when the receive button is pressed. Open fills every label
 * through Init before showing the popup. The detail buttons open list popups for the players and
 * the items. The request sends the same lists that were displayed.
 */
using HRBall.Common;
using System.Collections;
using System.Collections.Generic;
using HRBall.DataModel;
using Valvador;
using Valvador.UI;
using Valvador.Http;
using Valvador.NGUI;
using UnityEngine;

namespace HRBall.Popup
{
	public class CloseBetaDataLinkPopup : NGUIPopup
	{
		//Field

		private CbtRewardData cbtRewardData;

		//Method

		/// <summary>
		/// OnOpen
		/// </summary>
		public PopupState Open(CbtRewardData cbtRewardData)
		{
			this.cbtRewardData = cbtRewardData;

			Init ();

			return this.ShowPopup();
		}
		private void Init()
		{
			int playerCount = 0;
			int itemCount = 0;

			// Expired player rewards are merged into paidItems, creating the list if it is
			// missing, so the count, the item details and the request all include them.
			if (cbtRewardData.expiredPlayerReward != null) {
				if (cbtRewardData.paidItems == null) {
					cbtRewardData.paidItems = new List<Item> ();
				}
				cbtRewardData.paidItems.AddRange(cbtRewardData.expiredPlayerReward);
			}

			Find<UILabel> ("Pay/Label").text = string.Format ("{0:#,##0}", cbtRewardData.remainPaidDiamondAmount);

			playerCount = cbtRewardData.paidPlayers == null ? 0 : cbtRewardData.paidPlayers.Count;
			// A null list counts as 0.
			itemCount = cbtRewardData.paidItems == null ? 0 : cbtRewardData.paidItems.Count;

			//선수가 있으면 리스트에 갯수 추가
			Find<UILabel> ("Player/Label").text = string.Format (Localization.Get("cbtDataLink_main_text10"), playerCount.ToString("N0"));

			//아이템이 있으면 리스트에 갯수 추가
			Find<UILabel> ("Item/Label").text = string.Format (Localization.Get("cbtDataLink_main_text09"), itemCount.ToString("N0"));

			//Btn Init
			this.Find ("Player/DetailBtn").SetActive (cbtRewardData.paidPlayers != null);
			// A detail button is hidden only for a null list; an empty list still shows its
			// button.
			this.Find ("Item/DetailBtn").SetActive (cbtRewardData.paidItems != null);

			//현재 보유중인 칭호
			string titleName = string.Empty;

			if (cbtRewardData.titles != null) {
				//칭호가 있을 경우
				if (cbtRewardData.titles.Count > 1) {
					// titleName starts empty, so every title, including the first, gets a newline
					// before it. For example, titles A and B give "\nA\nB".
					foreach (var title in cbtRewardData.titles) {
						titleName = string.Format ("{0}\n{1}", titleName, title.title);
					}
				} else if (cbtRewardData.titles.Count == 1) {
					titleName = cbtRewardData.titles[0].title;
				}
			}

			Find<UILabel> ("Title/Label").text = titleName;

		}

		protected override void OnFirstShow ()
		{
			EventDelegate.Add (this.Find<UIButton> ("Player/DetailBtn").onClick, OnClickPlayer);
			EventDelegate.Add (this.Find<UIButton> ("Item/DetailBtn").onClick, OnClickItem);
			EventDelegate.Add (this.Find<UIButton> ("RecieveBtn").onClick, OnClickRecieveBtn);
		}

		//Listener

		private void OnClickPlayer()
		{
			UIManager.Instance.Popup<CloseBetaPlayerDataPopup> ().Open (cbtRewardData.paidPlayers);
		}

		private void OnClickItem()
		{
			UIManager.Instance.Popup<CloseBetaItemDataPopup> ().Open (cbtRewardData.paidItems);
		}

		private void OnClickRecieveBtn()
		{
			// The coroutine is started by its method name.
			StartCoroutine ("PostCBTReward");
		}

		//HttpRequest

		private IEnumerator PostCBTReward()
		{
			try
			{
				using (HttpRequest request = HttpApi.CbtDataLink())
				{
					// The request object is its own Tag.
					request.Tag = request;
					request.AddParam (HRBall.Http.RequestKey.CDL_PRODUCT_CREDIT_AMOUNT, cbtRewardData.remainPaidDiamondAmount);
					request.AddParam (HRBall.Http.RequestKey.CDL_PLAYERS, cbtRewardData.paidPlayers);
					request.AddParam (HRBall.Http.RequestKey.CDL_ITEMS, cbtRewardData.paidItems);
					request.AddParam (HRBall.Http.RequestKey.CDL_TITLES, cbtRewardData.titles);

					yield return HttpApi.Send<HttpRequest>(request, null, HRBallUIManager.HandleHttpError);
				}
			}
			finally
			{
				this.Loading = false;
			}
		}
	}
}
