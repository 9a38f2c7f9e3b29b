namespace Valvador.UI
{
	/// <summary>
	/// A layer over the view that is opened for a result. ShowPopup starts a new PopupState and
	/// shows the layer; OnResult records the result and closes; Close hides the layer and then
	/// completes the state, which runs the caller's handlers.
	/// </summary>
	public class UIPopup : UILayer
	{
		private PopupState currentState = new PopupState ();

		public override UILayerTypes LayerType {
			get { return UILayerTypes.Popup; }
		}

		/// <summary>
		/// Set by UIManager.Popup&lt;T&gt;(true): the popup sits above the ordinary ones.
		/// </summary>
		public bool TopMost { get; internal set; }

		/// <summary>
		/// The state of the latest showing.
		/// </summary>
		public PopupState state {
			get { return currentState; }
		}

		protected PopupState ShowPopup ()
		{
			return Begin (new PopupState ());
		}

		protected PopupState<T> ShowPopup<T> ()
		{
			return Begin (new PopupState<T> ());
		}

		private S Begin<S> (S newState) where S : PopupState
		{
			// A popup shown again before it closed drops the earlier state without its handlers.
			currentState.Drop ();
			newState.popup = this;
			currentState = newState.Open ();
			ShowLayer ();
			return newState;
		}

		/// <summary>
		/// A popup that shows itself with ShowLayer (not through ShowPopup) starts a new state too, so the
		/// caller that reads state gets the result.
		/// </summary>
		internal override void ShowLayer ()
		{
			if (!currentState.IsOpen) {
				var newState = new PopupState ();
				newState.popup = this;
				currentState = newState.Open ();
			}
			base.ShowLayer ();
		}

		/// <summary>
		/// A button or key gave this result: record it and close.
		/// </summary>
		protected virtual void OnResult (PopupResults result)
		{
			currentState.SetResult (result);
			Close ();
		}

		/// <summary>
		/// Hides the popup, then completes its state (with Close when no result was given).
		/// </summary>
		public virtual void Close ()
		{
			var closing = currentState;
			if (gameObject.activeSelf) {
				HideLayer ();
			}
			closing.Complete (PopupResults.Close);
		}

		/// <summary>
		/// The result buttons of a popup's prefab (OK, Cancel, Yes, No) are bound to these.
		/// </summary>
		public void OnClickOK ()
		{
			OnResult (PopupResults.OK);
		}

		public void OnClickCancel ()
		{
			OnResult (PopupResults.Cancel);
		}

		public void OnClickYes ()
		{
			OnResult (PopupResults.Yes);
		}

		public void OnClickNo ()
		{
			OnResult (PopupResults.No);
		}

		/// <summary>
		/// The back key cancels the popup.
		/// </summary>
		internal override void OnEscapePressed ()
		{
			OnResult (PopupResults.Cancel);
		}
	}
}
