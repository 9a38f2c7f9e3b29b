/*
 * Two package product kinds: DIAMOND_PACKAGE (0) and PLATINUM_PACKAGE (1).
 */
namespace HRBall.DataModel
{ 
	public enum PackageProductType
	{
		DIAMOND_PACKAGE,
		PLATINUM_PACKAGE
	}
}
