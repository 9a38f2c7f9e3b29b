using HRBall.DataModel;
using UnityEngine;
using Xunit;

namespace HRBall.Tests
{
	public class StoreManagerTests
	{
		/// <summary>
		/// The store stand-in offers nothing to buy; a receipt handed in by the store is saved before
		/// the game server checks it, and with no server to accept it the purchase ends unpaid and the
		/// receipt stays saved for the next check.
		/// </summary>
		[Fact]
		public void AnOfferedPurchaseEndsUnpaidAndKeepsItsReceiptForTheServerCheck()
		{
			PlayerLoop.Reset();
			PlayerPrefs.DeleteKey("PurchaseReceipt");
			CommonData.user = new User { id = 7 };
			StoreManager store = StoreManager.Instance;

			store.LoadStore();
			Assert.Empty(store.ListProducts());

			store.StartPurchase(new Product());
			store.CallbackProvideContent("protac.sydaza.com.120/tx1/receipt");
			Assert.True(PlayerLoop.RunUntil(() => !store.Purchasing));

			Assert.Contains("7||protac.sydaza.com.120||tx1||receipt", PlayerPrefs.GetString("PurchaseReceipt"));
		}
	}
}
