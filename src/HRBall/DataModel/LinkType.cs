/*
 * Names link kinds, with NONE as 0 and therefore the default value.
 */
namespace HRBall.DataModel
{
	public enum LinkType
	{
		NONE,
		IN_LINK,
		OUT_LINK
	}
}
