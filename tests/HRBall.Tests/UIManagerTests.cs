/*
 * Checks the popup framework and the singleton guard. A UI root holding a UIManager is built, a
 * popup is fetched from it, and named child buttons are added. Clicks are fired straight through
 * EventDelegate.Execute, so the PopupState returned by Open records the result and calls its
 * callbacks. A coroutine started on the manager waits on that state to show that closing ends the
 * wait. The last test shows that a second ResourceLoader component is refused.
 */
using System.Collections;
using HRBall.Popup;
using UnityEngine;
using Valvador.Resource;
using Valvador.UI;
using Xunit;

namespace HRBall.Tests
{
	/// <summary>
	/// The UI framework under the project's popups and singletons. The player loop is one static
	/// world, so these run in the "PlayerLoop" collection.
	/// </summary>
	[Collection ("PlayerLoop")]
	public class UIManagerTests
	{
		/// <summary>
		/// Makes a UI root and the confirm popup with the OK and Cancel buttons its prefab holds.
		/// </summary>
		static ClanBreakupPopup MakePopup (out UIButton ok, out UIButton cancel)
		{
			PlayerLoop.Reset ();
			new GameObject ("UI Root").AddComponent<UIManager> ();
			var popup = UIManager.Instance.Popup<ClanBreakupPopup> ();
			// Named OK and Cancel to match the buttons the popup's prefab holds.
			ok = AddButton (popup, "OK");
			cancel = AddButton (popup, "Cancel");
			return popup;
		}

		static UIButton AddButton (UILayer popup, string name)
		{
			var go = new GameObject (name);
			go.transform.parent = popup.transform;
			return go.AddComponent<UIButton> ();
		}

		[Fact]
		public void OkReachesOnOkAndOnCloseAndEndsTheWait ()
		{
			var popup = MakePopup (out var ok, out var cancel);
			var state = popup.Open ();
			var seen = "";
			state.OnOK = p => seen += "ok ";
			state.OnCancel = p => seen += "cancel ";
			state.OnClose = p => seen += "close";
			var waited = false;
			UIManager.Instance.StartCoroutine (Wait (state, () => waited = true));
			Assert.True (state.IsOpen);
			Assert.Same (popup, UIManager.Instance.CurrentPopups [0]);

			// Executing onClick directly needs no input. OnOK runs before OnClose, which gives "ok
			// close", and the popup leaves CurrentPopups.
			EventDelegate.Execute (ok.onClick);

			Assert.Equal ("ok close", seen);
			Assert.Equal (PopupResults.OK, state.Result);
			Assert.False (popup.gameObject.activeSelf);
			Assert.Empty (UIManager.Instance.CurrentPopups);
			// The coroutine only resumes when the loop runs, so waited is checked after ticking.
			Assert.True (PlayerLoop.RunUntil (() => waited, 1f));
		}

		[Fact]
		public void CancelReachesOnCancelOnly ()
		{
			var popup = MakePopup (out var ok, out var cancel);
			var state = popup.Open ();
			var seen = "";
			state.OnOK = p => seen += "ok";
			state.OnCancel = p => seen += "cancel";

			EventDelegate.Execute (cancel.onClick);

			Assert.Equal ("cancel", seen);
			// No OnClose is set here, so only the cancel callback writes to seen.
			Assert.True (state.IsClosed);
			Assert.Equal (PopupResults.Cancel, state.Result);
		}

		[Fact]
		public void PopupShownByShowLayerReportsToTheStateItReturns ()
		{
			PlayerLoop.Reset ();
			new GameObject ("UI Root").AddComponent<UIManager> ();
			var popup = UIManager.Instance.Popup<ScenarioRetryPopup> ();
			var msg = new GameObject ("Msg");
			msg.transform.parent = popup.transform;
			msg.AddComponent<UILabel> ();
			var state = popup.Open (2);
			var closed = false;
			state.OnClose = p => closed = true;

			// Closing the popup itself, not through a button, still reaches OnClose on the state
			// Open returned.
			popup.Close ();

			Assert.True (closed);
		}

		static IEnumerator Wait (PopupState state, System.Action done)
		{
			yield return state.WaitForCompletion ();
			done ();
		}

		[Fact]
		public void SecondSingletonIsRefused ()
		{
			PlayerLoop.Reset ();
			var first = ResourceLoader.Instance;
			var second = new GameObject ("Another").AddComponent<ResourceLoader> ();

			// Unity overloads == for destroyed objects, so the refused component compares equal to
			// null even though the reference is still held.
			Assert.True (second == null);
			Assert.Same (first, ResourceLoader.Instance);
			// Clearing the singleton leaves no instance, which HasInstance then reports.
			ResourceLoader.DestroySingleton ();
			Assert.False (ResourceLoader.HasInstance);
		}
	}
}
