using System.Collections;
using Valvador;
using Valvador.UI;
using Valvador.Http;
using HRBall.View;
using HRBall.DataModel;
using HRBall.Popup;
using HRBall.Common;
using TelreLor.View;

namespace HRBall.Layer
{
	public class LobbyButtons : UILayer
	{
		public bool EnableEventLineup { get; set;}

		public override UILayerTypes LayerType
		{
			get { return UILayerTypes.Footer; }
		}
		
		protected override void OnShow()
		{
		}

		public void DrawBadge()
		{
			// Call only while a LobbyView is current; otherwise the 'as' cast yields null and this
			// line throws.
			Find("FriendBtn/Badge").SetActive((UIManager.Instance.CurrentView as LobbyView).friendNotify);
		}

		public void OnClickHome()
		{
			UIManager.Instance.LoadLevel("Lobby");
		}
		
		public void OnClickLineup()
		{
			// With event lineups on, the player first picks a lineup in a popup; otherwise the
			// regular lineup view opens directly.
			if(EnableEventLineup)			
				UIManager.Instance.Popup<SelectLineupPopup>().Open();
			else
				LineupView.ShowLineup();
		}

		public void OnClickInventory()
		{
			UIManager.Instance.View<InventoryView>().Show();
		}

		public void OnClickTrade()
		{
			GetTrade();

		}

		public void OnClickFriend()
		{
			UIManager.Instance.View<FriendView>().Show();
		}

		public void OnClickItemShopBtn()
		{
			UIManager.Instance.View<ItemShopView>().Show();
		}

		InventoryViewParam SetInventoryParam(SubSkillBookData data,  InventoryView.InventoryTabs tab)
		{
			InventoryViewParam param = new InventoryViewParam();
			param.data = data;
			param.Tabs = tab;

			return param;
		}

		void GetTrade()
		{
			UIManager.Instance.View<TradeView>().Show();		
			return;
		}

		public void OnClickSkillAlbumButton()
		{
			SkillAlbumPopup.Open();
		}

		#region Test
		/// <summary>
		/// Test buttons below. Coroutines are started by name, so these strings must match the
		/// method names exactly.
		/// </summary>
		public void OnClickFame()
		{
			StartCoroutine("AddFame");
		}
		public void OnClickSingleItem()
		{
			StartCoroutine("AddSingleItem");
		}
		public void OnClickGrowthItem()
		{
			StartCoroutine("AddGrowthItem");
		}
		public void OnClickMiniGameItem()
		{
			StartCoroutine("AddMiniGameItem");
		}
		public void OnClickCubeEffect()
		{
			UIManager.Instance.Popup<CubeOpenPopup>().Open(null);
		}

		public void OnClickHyper()
		{
			// Schedules a local push (delay argument 10) under the TEAM_FACILITY key, then opens
			// the cube popup.
			SingletonMonoBehaviour<ToyManager>.Instance.DispatchLocalPush(ToyManager.PushType.TeamFacility11, Localization.Get("settings_push_text02_1"), 10, "TEAM_FACILITY");
			UIManager.Instance.Popup<CubeOpenPopup>().Open(null, false);

		}

		public void OnClickIncrement()
		{
		}

		/// <summary>
		/// Sends medalId to the medal reward call. Loading stays set until the call
		/// finishes.
		/// </summary>
		IEnumerator SetUnLockAch(string id)
		{
			HttpRequest listener = HttpApi.Call("GetMedalReward");
            listener.AddParam("medalId", id);
            
            Loading = true;
			IEnumerator sending = HttpApi.Send<object>(listener, null, HRBallUIManager.HandleHttpError);
			yield return StartCoroutine(sending);
			Loading = false;		
		}

		/// <summary>
		/// Same shape as SetUnLockAch, with medalAmount added to the request.
		/// </summary>
		IEnumerator SetStepAch(string id, int amount)
		{
			HttpRequest listener = HttpApi.Call("GetAchieveReward");
            listener.AddParam("medalId", id);
            listener.AddParam("medalAmount", amount);

            Loading = true;
			IEnumerator sending = HttpApi.Send<object>(listener, null, HRBallUIManager.HandleHttpError);
			yield return StartCoroutine(sending);
			Loading = false;			
		}

		IEnumerator SetIncre(string id, int amount)
		{
			HttpRequest listener = HttpApi.Call("PostMedalGauge");
            listener.AddParam("medalId", id);
            listener.AddParam("medalAmount", amount);

            Loading = true;
			IEnumerator sending = HttpApi.Send<object>(listener, null, HRBallUIManager.HandleHttpError);
			yield return StartCoroutine(sending);
			Loading = false;
		}
			
		IEnumerator AddFame()
        {			            
            
			// Grants 100 fame. The using block disposes the request after the response is read,
			// and only then is loading cleared.
			object res = null;
            using (var data = HttpApi.Request("POST", "lobby/addFame"))
            {
				Loading = true;
                
                data.SetRequestParam("fame", 100);
                yield return StartCoroutine(HttpApi.Send<object>(data, response => res = response));
            }
            Loading = false;
        }

		/// <summary>
		/// The three item grants differ only in endpoint and points: single 1, growth 10, mini-game
		/// 100, all for item id 1.
		/// </summary>
		IEnumerator AddSingleItem()
		{
			object res = null;
			using (var data = HttpApi.Request("POST", "lobby/inventory/addSingleItem"))
            {
				Loading = true;
				data.SetRequestParam("id", 1);
				data.SetRequestParam("point", 1);
                
                yield return StartCoroutine(HttpApi.Send<object>(data, response => res = response));
            }
            Loading = false;
		}

		IEnumerator AddGrowthItem()
		{		
			object res = null;			
			using (var data = HttpApi.Request("POST", "lobby/inventory/addGrowthItem"))
            {
				Loading = true;
				data.SetRequestParam("id", 1);
				data.SetRequestParam("point", 10);
                
                yield return StartCoroutine(HttpApi.Send<object>(data, response => res = response));
            }
            Loading = false;
		}
		IEnumerator AddMiniGameItem()
		{			
			object res = null;
			using (var data = HttpApi.Request("POST", "lobby/inventory/addMiniGameItem"))
            {
				Loading = true;
				data.SetRequestParam("id", 1);
				data.SetRequestParam("point", 100);
                
                yield return StartCoroutine(HttpApi.Send<object>(data, response => res = response));
            }
            Loading = false;
		}

		public void OnClickCallTest()
		{
			MiniGameLobbyView.ShowLobby();
		}
		#endregion
	}
}
