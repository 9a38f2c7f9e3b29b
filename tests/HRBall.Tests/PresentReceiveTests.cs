using System.Collections.Generic;
using HRBall.DataModel;
using HRBall.Layer;
using HRBall.Popup;
using Valvador.Data;
using Valvador.NGUI;
using Valvador.UI;
using Xunit;

namespace HRBall.Tests
{
	/// <summary>
	/// Presents from the lobby through the game-server stand-in: the popup lists the gifts, receiving one and then all
	/// empties the list and the header shows what was received.
	/// </summary>
	[Collection ("PlayerLoop")]
	public class PresentReceiveTests
	{
		[Fact]
		public void ReceivingOneAndAllEmptiesTheListAndTheHeaderShowsTheGifts ()
		{
			using (var start = new ProgramStart ("--tap LobbyView.OnClickGiftBtn")) {
				PresentPopup popup = null;
				System.Func<int> count = () => (popup.Find<DataHolder> ("PresentList/Scroll/Data").Data as List<Gift>).Count;
				Assert.True (start.RunUntil (() => (popup = UIManager.Instance.FindPopup<PresentPopup> ()) != null && popup.IsActive));
				Assert.Equal (2, count ());
				Assert.Equal ("1", popup.Find<UILabel> ("TabButtons/Cube/Badge/Label").text);

				var row = popup.Find<DataScrollPanel> ("PresentList/Scroll/Data").GetChild (0);
				// The row's receive button forwards its tap through the row's event source, with the row's holder.
				row.GetComponent<DataEventSource> ().OnEvent[0].FireOnForwardEvent (row.GetComponent<DataHolder> (), row);
				Assert.True (start.RunUntil (() => count () == 1));
				EventDelegate.Execute (popup.Find<UIButton> ("ReceiveAllBtn").onClick);
				Assert.True (start.RunUntil (() => count () == 0));
				Assert.Equal (250, CommonData.user.diamond);
				Assert.Equal (1500, CommonData.user.gold);
				var header = UIManager.Instance.Header<CommonHeader> ();
				Assert.Equal ("250", header.Find<UILabel> ("Diamond/Value").text);
				Assert.Equal ("1,500", header.Find<UILabel> ("Gold/Value").text);
				// The Cube tab's tap selects it: the Item tab can be pressed again, the Cube tab no longer.
				EventDelegate.Execute (popup.Find<UIButton> ("TabButtons/Cube").onClick);
				Assert.True (popup.Find<UIButton> ("TabButtons/Item").isEnabled);
				Assert.False (popup.Find<UIButton> ("TabButtons/Cube").isEnabled);
				Assert.Empty (start.Exceptions);
			}
		}
	}
}
