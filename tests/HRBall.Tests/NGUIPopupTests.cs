/*
 * Tests NGUIPopup through GrowthLeagueStopPopup: the label text it sets, how it stacks depths, and
 * its OK button. MakeStopPopup adds the children the popup's prefab holds. The test opens two
 * popups in a row, checks that each takes the next multiple of the default depth with its inner
 * panel one above it, and closes the first by clicking OK.
 */
using HRBall.Popup;
using UnityEngine;
using Valvador.NGUI;
using Valvador.UI;
using Xunit;

namespace HRBall.Tests
{
	/// <summary>NGUIPopup on the NGUI stand-in: labels, depth stacking and buttons named after results.</summary>
	[Collection("PlayerLoop")]
	public class NGUIPopupTests
	{
		static T AddChild<T>(Component parent, string name) where T : Component
		{
			var go = new GameObject(name);
			go.transform.parent = parent.transform;
			return go.AddComponent<T>();
		}

		/// <summary>A stop popup with the children its prefab holds.</summary>
		static GrowthLeagueStopPopup MakeStopPopup(out UILabel label, out UIPanel inner, out UIButton ok)
		{
			var popup = UIManager.Instance.PopupAdd<GrowthLeagueStopPopup>();
			if (popup.GetComponent<UIPanel>() == null) popup.gameObject.AddComponent<UIPanel>();
			label = AddChild<UILabel>(popup, "Label");
			AddChild<UILabel>(popup, "Warning");
			inner = AddChild<UIPanel>(popup, "Scroll");
			// Set to 3 here, yet after Open it reads the popup's depth plus 1, so Open sets the
			// inner panel's depth itself.
			inner.depth = 3;
			ok = AddChild<UIButton>(popup, "OK");
			return popup;
		}

		[Fact]
		public void StopPopupsStackTheirDepthsAndCloseWithTheirOkButton()
		{
			PlayerLoop.Reset();
			new GameObject("UI Root").AddComponent<UIManager>();
			var first = MakeStopPopup(out var label, out var inner, out var ok);
			var second = MakeStopPopup(out _, out var secondInner, out _);

			var state = first.Open(false, true);
			second.Open(true, false);

			Assert.Equal("instructiveLeague_cautionPopup_text01", label.text);
			Assert.Equal(NGUIPopup.DefaultPopupDepth, first.Depth);
			Assert.Equal(NGUIPopup.DefaultPopupDepth + 1, inner.depth);
			// The second open popup stacks one default depth above the first.
			Assert.Equal(2 * NGUIPopup.DefaultPopupDepth, second.Depth);
			Assert.Equal(2 * NGUIPopup.DefaultPopupDepth + 1, secondInner.depth);

			// The button is named OK, so its click reports PopupResults.OK to the state that Open
			// returned and deactivates the popup.
			ok.gameObject.SendMessage("OnClick");
			Assert.Equal(PopupResults.OK, state.Result);
			Assert.False(first.gameObject.activeSelf);
		}
	}
}
