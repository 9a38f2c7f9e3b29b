/*
 * Shows the player's gift box as a popup with two tabs: one for gifts whose item type is CUBE, one
 * for all other gifts. Open splits a fetched list into the items and cubes fields, and Init
 * applies the tab, the first sort and the badges. The scroll panel then draws each gift through
 * DrawPresent. Receiving one gift or all gifts runs a coroutine that patches the server, updates
 * the user, requests fresh home info, refetches the list, splits it again and calls Refresh. The
 * tab and IsDescending fields persist between these calls, so each refresh keeps the current tab
 * and sort order.
 */
using Valvador;
using Valvador.Data;
using Valvador.Http;
using Valvador.NGUI;
using Valvador.Resource;
using Valvador.UI;
using HRBall.DataModel;
using HRBall.Common;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace HRBall.Popup
{
	public class PresentPopup : NGUIPopup {
		private enum Tabs {
			Item = 0,
			Cube
		}

		/// <summary>
		/// Gifts for the Item tab, which are all gifts whose item type is not CUBE. The list is
		/// replaced, not merged, each time the gift list is refetched.
		/// </summary>
		List<Gift> items;
		/// <summary>
		/// Gifts for the Cube tab. Together with items, it holds the whole fetched list.
		/// </summary>
		List<Gift> cubes;
		/// <summary>
		/// Holds the sort button's next step. OnClickSortBtn sorts latest expiry first when this is
		/// true and then sets it false, so false means the list currently shows latest expiry
		/// first.
		/// </summary>
		bool IsDescending;
		Tabs tab;

		public static void GetGiftList(Action<List<Gift>> onResponse)
		{
			UIManager.Instance.WaitForResponse<List<Gift>>(HttpApi.GetGiftList(), onResponse);
		}

		public static void Open()
		{
			// The popup instance is opened only after the gift list response arrives.
			GetGiftList((res) =>
			{
				UIManager.Instance.Popup<PresentPopup>().Open(res);
			});
		}

		public PopupState<int> Open( List<Gift> gift )
		{
			this.tab = Tabs.Item;
			this.IsDescending = true;
			// The two FindAll calls partition the list, so each gift lands in exactly one tab.
			items = gift.FindAll(p => p.item.itemType != "CUBE");
			cubes = gift.FindAll(p => p.item.itemType == "CUBE");
			ShowLayer();
			// Init calls OnClickSortBtn while IsDescending is true, so the popup opens with gifts
			// sorted latest expiry first and IsDescending left false.
			Init();

			return ShowPopup<int>();
		}

		protected override void OnFirstShow()
		{
			// event handlers
			Find<DataScrollPanel>("PresentList/Scroll/Data").RenderItem = DrawPresent;

			Find<DataScrollPanel>("PresentList/Scroll/Data").AddChildEventListener(
				new DataEvents {
					OnForwardEvent = OnClickReceiveBtn
				} );

			EventDelegate.Add(Find<UIButton>("ReceiveAllBtn").onClick, OnClickAllReceiveBtn);
			EventDelegate.Add(Find<UIButton>("Frame/SortBtn").onClick, OnClickSortBtn);
			// Both tab buttons share one toggle handler. SetTab disables the selected tab's
			// button, so only the other button can fire it.
			EventDelegate.Add(Find<UIButton>("TabButtons/Item").onClick, OnClickTabBtn);
			EventDelegate.Add(Find<UIButton>("TabButtons/Cube").onClick, OnClickTabBtn);

			EventDelegate.Add(Find<UIButton>("TabButtons/Item").onClick, () => {
				SoundManager.Instance.PlaySoundByKey("COMMON_BTN_03");
			});
			EventDelegate.Add(Find<UIButton>("TabButtons/Cube").onClick, () => {
				SoundManager.Instance.PlaySoundByKey("COMMON_BTN_03");
			});
		}

		protected override void OnResult(PopupResults result)
		{
			// Reports how many gifts remain unreceived; for example, 3 items and 2 cubes give 5.
			state.ResultParam = items.Count + cubes.Count;
			base.OnResult(result);
		}

		void Init()
		{
			// The tab is set before sorting because OnClickSortBtn picks its list from tab.
			SetTab();

			OnClickSortBtn();

			Find<DataScrollPanel>("PresentList/Scroll/Data").ResetPosition();

			Find("TabButtons/Item/Badge").SetActive(items.Count > 0);
			Find("TabButtons/Cube/Badge").SetActive(cubes.Count > 0);
			// The #,##0 format adds thousands separators, so 1234 is shown as 1,234.
			Find<UILabel>("TabButtons/Item/Badge/Label").text = string.Format("{0:#,##0}", items.Count);
			Find<UILabel>("TabButtons/Cube/Badge/Label").text = string.Format("{0:#,##0}", cubes.Count);
			
			// During the gift tutorial step, the tutorial popup is opened if it is not already
			// active, given three lines, and pointed at the receive-all button as its touch
			// target.
			if(CommonData.user.tutorialStep == TutorialStep.GIFT_RECIEVE)
			{
				var p = UIManager.Instance.Popup<TutorialPopup>();

				if(!TutorialPopup.IsActive)
				{
					p.Open();
				}

				p.AddMent("navi_03", "tutorial_scenario_presentBox02");
				p.AddMent("navi_05", "tutorial_scenario_presentBox02_1");
				p.AddMent("navi_03", "tutorial_scenario_presentBox02_2");

				p.AddTouch(Find<BoxCollider>("ReceiveAllBtn"));
			}
		}

		void SetTab()
		{
			// The child objects and the button states mirror each other: the selected tab shows
			// its Disabled object and cannot be clicked, while the other tab stays clickable.
			Find("TabButtons/Item/Disabled").SetActive(tab == Tabs.Item);
			Find("TabButtons/Item/Enabled").SetActive(tab != Tabs.Item);
			Find("TabButtons/Cube/Disabled").SetActive(tab != Tabs.Item);
			Find("TabButtons/Cube/Enabled").SetActive(tab == Tabs.Item);

			Find<UIButton>("TabButtons/Item").IsEnabled(tab != Tabs.Item);
			Find<UIButton>("TabButtons/Cube").IsEnabled(tab == Tabs.Item);
		}

		void Refresh()
		{
			// Unlike OnClickSortBtn, this leaves IsDescending unchanged and reapplies the order of
			// the last sort click: false sorts latest expiry first, true sorts earliest first.
			List<Gift> gifts = tab == Tabs.Item ? items : cubes;

			if( IsDescending )
			{
				gifts.Sort( (x, y) => x.expireDtm.CompareTo( y.expireDtm ) );
				Find<UILabel>("Frame/SortBtn/Label").text = Localization.Get("giftbox_button_getTime01");
			}
			else
			{
				gifts.Sort( (x, y) => y.expireDtm.CompareTo( x.expireDtm ) );
				Find<UILabel>("Frame/SortBtn/Label").text = Localization.Get("giftbox_button_getTime02");
			}

			// The field list is sorted in place and then handed to the scroll data.
			Find<DataHolder>("PresentList/Scroll/Data").Data = gifts;

			Find("PresentList/Empty").SetActive( gifts.Count <= 0 );

			// Receive-all is enabled only if the shown list has at least one gift that is not
			// COMMON_ITEM, because common items are received one at a time through
			// OnClickReceiveBtn.
			Find<UIButton>("ReceiveAllBtn").IsEnabled( gifts.FindAll( p => p.item.itemType != "COMMON_ITEM" ).Count > 0 );
			Find<UILabel>("ReceiveAllBtn/Label").ButtonGrayed3( gifts.FindAll( p => p.item.itemType != "COMMON_ITEM" ).Count > 0 );

			// Both badges are refreshed because a refetch can change either tab's count.
			Find("TabButtons/Item/Badge").SetActive(items.Count > 0);
			Find("TabButtons/Cube/Badge").SetActive(cubes.Count > 0);
			Find<UILabel>("TabButtons/Item/Badge/Label").text = string.Format("{0:#,##0}", items.Count);
			Find<UILabel>("TabButtons/Cube/Badge/Label").text = string.Format("{0:#,##0}", cubes.Count);
		}

		void DrawPresent( GameObject go, object value )
		{
			var presentInfo = value as Gift;

			go.Find<UILabel>("Info/Name").text = presentInfo.message;

			// A locally loaded texture is used first, and the image is loaded from its URL only
			// when the loader returns null.
			var texture = SingletonMonoBehaviour<ResourceLoader>.Instance.LoadFrom<Texture>("item", presentInfo.item.resourceInfo.imageSmallFileName);

			if (texture != null)
			{
				go.Find<UITexture>("Icon").mainTexture = texture;
			}
			else
			{
				go.Find<UITexture>("Icon").Load(presentInfo.item.resourceInfo.imageSmallUrl);
			}

			// ASSET amounts are shown without a multiplier: amount 500 gives " 500", while other
			// types with amount 3 give " x3".
			if (presentInfo.item.itemType == "ASSET")
			{
				go.Find<UILabel>("Info/Type").text = presentInfo.item.resourceInfo.itemNameJp + string.Format(" {0}", presentInfo.item.amount);
			}
			else
			{
				go.Find<UILabel>("Info/Type").text = presentInfo.item.resourceInfo.itemNameJp + string.Format(" x{0}", presentInfo.item.amount);
			}

			// A gift whose expireDtm is DateTime.MinValue gets the separate period text instead of
			// an expiry formatted as yyyy-MM-dd HH:mm.
			string date = presentInfo.expireDtm == DateTime.MinValue
				? Localization.Get("giftbox_period_text02")
				: string.Format(Localization.Get("giftbox_period_text01"), string.Format("{0:yyyy-MM-dd HH:mm}", presentInfo.expireDtm));

			go.Find<UILabel>("Info/Time").text = date;
		}

		void OnClickTabBtn()
		{
			// The two-value enum is toggled; the tab buttons themselves are refreshed by SetTab
			// before the list is refetched.
			tab = (Tabs)((int)tab == 0 ? 1 : 0);
			SetTab();
			StartCoroutine(OnClickTab(tab));
		}

		void OnClickSortBtn()
		{
			// Each click flips both the order and IsDescending: true sorts latest expiry first and
			// sets the flag false, while false sorts earliest first and sets it true.
			List<Gift> gift = tab == Tabs.Item ? items : cubes;

			if( IsDescending )
			{
				gift.Sort( (x, y) => y.expireDtm.CompareTo( x.expireDtm ) );
				Find<UILabel>("Frame/SortBtn/Label").text = Localization.Get("giftbox_button_getTime02");
				IsDescending = false;
			}
			else
			{
				gift.Sort( (x, y) => x.expireDtm.CompareTo( y.expireDtm ) );
				Find<UILabel>("Frame/SortBtn/Label").text = Localization.Get("giftbox_button_getTime01");
				IsDescending = true;
			}

			Find<DataHolder>("PresentList/Scroll/Data").Data = gift;

			Find("PresentList/Empty").SetActive( gift.Count <= 0 );

			Find<UIButton>("ReceiveAllBtn").IsEnabled( gift.FindAll( p => p.item.itemType != "COMMON_ITEM" ).Count > 0 );
			Find<UILabel>("ReceiveAllBtn/Label").ButtonGrayed3( gift.FindAll( p => p.item.itemType != "COMMON_ITEM" ).Count > 0 );
		}

		void OnClickAllReceiveBtn()
		{
			// The coroutines are started by name, so these strings must match the method names.
			if(tab == Tabs.Item) StartCoroutine("OnClickAllReceive");
			else				 StartCoroutine("OnClickAllReceiveCube");
		}

		void OnClickReceiveBtn(DataEventSource source, GameObject obj)
		{
			// The event source is the row's DataHolder, whose Data is the Gift that DrawPresent
			// rendered.
			Gift presentInfo = (Gift)(source as DataHolder).Data;

			if (presentInfo.item.itemType == "COMMON_ITEM" )
			{
				switch (presentInfo.commonItemType) {
				case CommonItem.PLAYER_LOCKER_EXTEND_ITEM:
					// Locker extension is refused with a message once the current locker size has
					// reached the user's limit.
					if (CommonData.user.maxPlayerLocker >= CommonData.user.maxLimitPlayerLocker) {
						UIManager.Instance.Popup<MessagePopup>().Open (Localization.Get ("itemshop_purchase_popup03"), false);
					} else {
						StartCoroutine( ExpansionLocker (presentInfo));
					}
					break;

				case CommonItem.PREFERED_TEAM_CHANGE_ITEM:
					var teamChangePopup = UIManager.Instance.Popup<PreferedTeamChangePopup>().Open(presentInfo.id, true);
					// The team change popups receive the gift id themselves, and on close the list
					// is refetched for the current tab.
					teamChangePopup.OnClose = (p) => StartCoroutine( OnClickTab (tab));
					break;

				case CommonItem.TEAM_NAME_CHANGE_ITEM:
					var popup = UIManager.Instance.Popup<TeamNameChangePopup>().Open(presentInfo.id, true);
					popup.OnClose = (p) => StartCoroutine( OnClickTab (tab));
					break;
				}
			}
			else
			{
				// Non-common gifts go to the coroutine for the current tab; the two coroutines
				// differ only in their confirmation message.
				if( tab == Tabs.Item )	StartCoroutine( OnClickReceive(presentInfo) );
				else		StartCoroutine( OnClickReceiveCube(presentInfo) );
			}
		}

		/// <summary>
		/// Refetches the whole list behind the loading block, waits 0.3 seconds, splits it again
		/// into items and cubes, and redraws through Refresh.
		/// </summary>
		IEnumerator OnClickTab( Tabs tab )
		{
			using (new LoadingBlock(this))
			using (var request = HttpApi.GetGiftList())
			{
				yield return request.Send();
				yield return new WaitForSeconds(0.3f);

				items = request.ResponseJson<List<Gift>>().FindAll(p => p.item.itemType != "CUBE");
				cubes = request.ResponseJson<List<Gift>>().FindAll(p => p.item.itemType == "CUBE");
				Refresh();
			}
		}

		IEnumerator OnClickAllReceive()
		{
			using (new LoadingBlock(this))
			using (var request = HttpApi.PatchGiftAll(null))
			{
				yield return request.Send();

				// The patch response carries the updated user, which is applied before the home
				// info request.
				request.ResponseJson<User>().UpdateUser();

				yield return new WaitForSeconds( 0.3f );
			}

			// This request is not yielded on. Its callback replaces CommonData.user whenever it
			// returns, while the coroutine goes on to refetch the gift list.
			UIManager.Instance.WaitForResponse(HttpApi.GetSubHomeInfo(), (SubHomeInfo subHomeInfo) =>
			{
				CommonData.user = subHomeInfo.me;
			});

			// The refetch runs outside the loading block, so the popup is no longer marked loading
			// at this point.
			using (var request = HttpApi.GetGiftList())
			{
				yield return request.Send();

				items = request.ResponseJson<List<Gift>>().FindAll(p => p.item.itemType != "CUBE");
				cubes = request.ResponseJson<List<Gift>>().FindAll(p => p.item.itemType == "CUBE");

				Refresh();

				HRBallUIManager.Instance.MessagePopup.Open(Localization.Get("PRESENT_GET_ALL_ITEM"));

				// The follow-up popup receives the item of every gift in the refetched response.
				// During the gift tutorial step, closing it adds this popup's Close collider as
				// the next touch target.
				var state = UIManager.Instance.Popup<PresentAllReceivePopup>().Open(request.ResponseJson<List<Gift>>().ConvertAll(p => p.item));
				state.OnClose = (p) => {
					if (CommonData.user.tutorialStep == TutorialStep.GIFT_RECIEVE)
					{
						UIManager.Instance.Popup<TutorialPopup>().AddTouch(Find<BoxCollider>("Close"));
					}
				};
			}
		}

		IEnumerator OnClickAllReceiveCube()
		{
			using (new LoadingBlock(this))
			using (var request = HttpApi.PatchGiftAll(Gift.CUBE, null))
			{
				yield return request.Send();

				request.ResponseJson<User>().UpdateUser();

				yield return new WaitForSeconds( 0.3f );
			}

			UIManager.Instance.WaitForResponse(HttpApi.GetSubHomeInfo(), (SubHomeInfo subHomeInfo) =>
			{
				CommonData.user = subHomeInfo.me;
			});

			using (var request = HttpApi.GetGiftList())
			{
				yield return request.Send();

				items = request.ResponseJson<List<Gift>>().FindAll(p => p.item.itemType != "CUBE");
				cubes = request.ResponseJson<List<Gift>>().FindAll(p => p.item.itemType == "CUBE");

				Refresh();

				HRBallUIManager.Instance.MessagePopup.Open(Localization.Get("PRESENT_GET_ALL_ITEM"));
			}
		}

		IEnumerator OnClickReceive(Gift presentInfo )
		{
			using (new LoadingBlock(this))
			using (var request = HttpApi.PatchGift(presentInfo.id, null))
			{
				yield return request.Send();

				request.ResponseJson<User>().UpdateUser();

				yield return new WaitForSeconds( 0.3f );
			}

			UIManager.Instance.WaitForResponse(HttpApi.GetSubHomeInfo(), (SubHomeInfo subHomeInfo) =>
			{
				CommonData.user = subHomeInfo.me;
			});

			using (var request = HttpApi.GetGiftList())
			{
				yield return request.Send();

				items = request.ResponseJson<List<Gift>>().FindAll(p => p.item.itemType != "CUBE");
				cubes = request.ResponseJson<List<Gift>>().FindAll(p => p.item.itemType == "CUBE");

				Refresh();

				HRBallUIManager.Instance.MessagePopup.Open(Localization.Get("PRESENT_ITEM"));
			}
		}

		IEnumerator OnClickReceiveCube(Gift presentInfo )
		{
			using (new LoadingBlock(this))
			using (var request = HttpApi.PatchGift(presentInfo.id, null))
			{
				yield return request.Send();

				request.ResponseJson<User>().UpdateUser();

				yield return new WaitForSeconds( 0.3f );
			}

			UIManager.Instance.WaitForResponse(HttpApi.GetSubHomeInfo(), (SubHomeInfo subHomeInfo) =>
			{
				CommonData.user = subHomeInfo.me;
			});

			using (var request = HttpApi.GetGiftList())
			{
				yield return request.Send();

				items = request.ResponseJson<List<Gift>>().FindAll(p => p.item.itemType != "CUBE");
				cubes = request.ResponseJson<List<Gift>>().FindAll(p => p.item.itemType == "CUBE");

				Refresh();

				HRBallUIManager.Instance.MessagePopup.Open(Localization.Get("PRESENT_CUBE"));
			}
		}

		/// <summary>
		/// Receives one gift with an optional value for the server and refreshes user data, but
		/// leaves refreshing the gift list to the caller.
		/// </summary>
		IEnumerator OnClickReceiveCommonItem( Gift presentInfo, string value = null)
		{
			using (new LoadingBlock(this))
			using (var request = HttpApi.PatchGift(presentInfo.id, value))
			{
				yield return request.Send();

				request.ResponseJson<User>().UpdateUser();

				yield return new WaitForSeconds( 0.3f );
			}

			UIManager.Instance.WaitForResponse(HttpApi.GetSubHomeInfo(), (SubHomeInfo subHomeInfo) =>
			{
				CommonData.user = subHomeInfo.me;
			});
		}

		private IEnumerator ExpansionLocker(Gift presentInfo)
		{
			// The locker size is saved before receiving so a change can be detected afterwards.
			// The popup is given the old size, and the list is refetched either way.
			var beforeAmount = CommonData.user.maxPlayerLocker;
			yield return StartCoroutine( OnClickReceiveCommonItem (presentInfo));
			if(beforeAmount != CommonData.user.maxPlayerLocker) {
				UIManager.Instance.Popup<MaxPlayerLockerPopup>().Open(beforeAmount);
			}
			yield return StartCoroutine( OnClickTab (tab));
		}

		/// <summary>
		/// Keeps the popup loading while a using block runs (the decompiled `using (Loading = true)`).
		/// </summary>
		sealed class LoadingBlock : IDisposable
		{
			readonly UILayer layer;

			public LoadingBlock(UILayer layer)
			{
				this.layer = layer;
				// Because Dispose runs when the using block exits, including on an exception,
				// Loading cannot stay set after the block ends.
				layer.Loading = true;
			}

			public void Dispose()
			{
				layer.Loading = false;
			}
		}
	}
}
