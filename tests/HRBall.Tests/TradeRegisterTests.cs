using System.Collections.Generic;
using HRBall.DataModel;
using HRBall.Popup;
using Valvador.Data;
using Valvador.UI;
using Xunit;

namespace HRBall.Tests
{
	/// <summary>
	/// Registering a trade sends the player let go and the wanted players, then closes the popup.
	/// </summary>
	[Collection ("PlayerLoop")]
	public class TradeRegisterTests
	{
		[Fact]
		public void RegisterSendsThePlayerAndTheWantedPlayers ()
		{
			var seen = new List<string> ();
			using (TeamNameChangeTests.Serve (path => "{}", seen)) {
				DataSource.Instance.SetDataValue ("/players", new List<Player> { new Player { id = 7 } });
				DataSource.Instance.SetDataValue ("/playerOrigins", new Dictionary<long, PlayerOrigin> ());
				var popup = UIManager.Instance.Popup<TradeRegisterPopup> ();
				var register = TeamNameChangeTests.Add<UIButton> (popup, "RegisterBtn");
				TeamNameChangeTests.Add<UIButton> (popup, "UnRegisterBtn");
				TeamNameChangeTests.Add<UIButton> (popup, "WithdrawalBtn");
				TeamNameChangeTests.Add<DataHolder> (popup, "Info/Card");
				var trade = new Trade { sellerReleasePlayerId = 7, sellerReleasePlayerOriginId = 70, wishPlayerOriginIds = new long[] { 31, 32 } };

				popup.Open (trade, TradeRegisterPopupType.Register);
				EventDelegate.Execute (register.onClick);
				DataSourceTests.RunUntil (() => !popup.gameObject.activeSelf);

				Assert.Same (CommonData.players [0], popup.transform.Find ("Info/Card").GetComponent<DataHolder> ().Data);
				Assert.Equal (new[] { "POST /api/trade-register {\"rpi\":7,\"wpo\":[31,32]}" }, seen);
				Assert.False (popup.gameObject.activeSelf);
			}
		}
	}
}
