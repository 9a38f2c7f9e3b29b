using HRBall.DataModel;
using Valvador.UI;

namespace HRBall.Popup
{
	/// <summary>
	/// The package shop that the lobby's special-buy buttons and the PLATINUM_PACKAGE / DIAMOND_PACKAGE links
	/// open. It is the diamond shop's popup, so a package goes through the same age, consent, receipt and
	/// store checks.
	/// </summary>
	public class GoodsShopPackagePopup : GoodsShopDiamondPopup
	{
		public PackageProductType packageProductType;

		public void Open(PackageProductType packageProductType)
		{
			this.packageProductType = packageProductType;
			Open();
		}
	}
}
