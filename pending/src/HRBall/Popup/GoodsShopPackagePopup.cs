using Valvador.UI;
using Valvador.NGUI;
using HRBall.DataModel;

namespace HRBall.Popup
{
	/// <summary>
	/// The package shop (platinum or diamond package) the lobby and its links open. Written minimally by the
	/// start branch so that its callers build: it shows the package type and sells nothing (issue 13 owns it).
	/// </summary>
	public class GoodsShopPackagePopup : NGUIPopup
	{
		/// <summary>
		/// The package this showing is for.
		/// </summary>
		public PackageProductType packageType;

		public PopupState Open(PackageProductType packageType)
		{
			this.packageType = packageType;
			return ShowPopup();
		}
	}
}
