using System.Collections;

namespace Valvador.UI
{
	/// <summary>
	/// One showing of a popup: its state (NotOpen, Open, Closed), the result it closed with and a
	/// value the popup hands back. When it closes, the handler of each result bit that is set runs
	/// (OnOK, OnCancel, OnYes, OnNo), then OnClose and OnClosed, whatever the result.
	/// </summary>
	public class PopupState
	{
		public delegate void Handler (PopupState state);

		public Handler OnOK;
		public Handler OnCancel;
		public Handler OnYes;
		public Handler OnNo;
		public Handler OnClose;
		public Handler OnClosed;

		/// <summary>
		/// The popup this state belongs to; null for a state made with Create.
		/// </summary>
		internal UIPopup popup;

		public PopupStates State { get; private set; }

		public PopupResults Result { get; private set; }

		public object ResultParam { get; set; }

		public bool IsOpen {
			get { return State == PopupStates.Open; }
		}

		public bool IsClosed {
			get { return State == PopupStates.Closed; }
		}

		/// <summary>
		/// A state that belongs to no popup and is open at once; Close runs onClose.
		/// </summary>
		public static PopupState Create (Handler onClose)
		{
			var state = new PopupState ();
			state.OnClose = onClose;
			return state.Open ();
		}

		public PopupState Open ()
		{
			State = PopupStates.Open;
			Result = PopupResults.None;
			return this;
		}

		/// <summary>
		/// Closes the popup (or this state, when it has none) with the Close result.
		/// </summary>
		public void Close ()
		{
			if (popup != null && popup.state == this) {
				popup.Close ();
			} else {
				Complete (PopupResults.Close);
			}
		}

		/// <summary>
		/// Ends when the state is closed; yield it from a coroutine.
		/// </summary>
		public IEnumerator WaitForCompletion ()
		{
			while (!IsClosed) {
				yield return null;
			}
		}

		/// <summary>
		/// Sets the result the popup closes with; a later Complete keeps it.
		/// </summary>
		internal void SetResult (PopupResults result)
		{
			if (IsOpen) {
				Result = result;
			}
		}

		/// <summary>
		/// Closes the state and runs its handlers; a state that is not open is left alone.
		/// </summary>
		internal void Complete (PopupResults result)
		{
			if (!IsOpen) {
				return;
			}
			if (Result == PopupResults.None) {
				Result = result;
			}
			State = PopupStates.Closed;
			Run (PopupResults.OK, OnOK);
			Run (PopupResults.Cancel, OnCancel);
			Run (PopupResults.Yes, OnYes);
			Run (PopupResults.No, OnNo);
			if (OnClose != null) {
				OnClose (this);
			}
			if (OnClosed != null) {
				OnClosed (this);
			}
		}

		/// <summary>
		/// Closes the state without running handlers, for a popup shown again before it closed.
		/// </summary>
		internal void Drop ()
		{
			if (IsOpen) {
				State = PopupStates.Closed;
			}
		}

		private void Run (PopupResults bit, Handler handler)
		{
			if ((Result & bit) == bit && handler != null) {
				handler (this);
			}
		}
	}

	/// <summary>
	/// A popup state whose ResultParam is typed.
	/// </summary>
	public class PopupState<T> : PopupState
	{
		public new T ResultParam {
			get { return base.ResultParam is T ? (T)base.ResultParam : default(T); }
			set { base.ResultParam = value; }
		}
	}
}
