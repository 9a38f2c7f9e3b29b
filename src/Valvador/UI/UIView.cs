using UnityEngine;

namespace Valvador.UI
{
	/// <summary>
	/// A full screen. UIManager shows one view at a time: showing a view hides the one before and
	/// shows the header and footers the view names (set on its prefab), hiding the others.
	/// </summary>
	public class UIView : UILayer
	{
		[SerializeField]
		private string bgmKey;

		[SerializeField]
		private string header;

		[SerializeField]
		private string[] footers;

		public override UILayerTypes LayerType {
			get { return UILayerTypes.View; }
		}

		/// <summary>
		/// Sound table key of the music played with this view; null or empty plays nothing.
		/// </summary>
		public string BgmKey {
			get { return bgmKey; }
		}

		/// <summary>
		/// Name of the header layer shown with this view, or null.
		/// </summary>
		public string Header {
			get { return header; }
		}

		/// <summary>
		/// Names of the footer layers shown with this view.
		/// </summary>
		public string[] Footers {
			get { return footers ?? new string[0]; }
		}

		/// <summary>
		/// The popup of type T, from UIManager.
		/// </summary>
		public T Popup<T> () where T : UIPopup
		{
			return UIManager.Instance.Popup<T> ();
		}

		/// <summary>
		/// The back key on a view goes back through UIManager.
		/// </summary>
		internal override void OnEscapePressed ()
		{
			UIManager.Instance.GoBack ();
		}
	}
}
