/*
 * Exposes the version string as a compile-time constant that callers inline when they are
 * compiled.
 */
namespace WELVIVIK
{
	public static class ToyVersion
	{
		public const string VERSION = "1.1.15";
	}
}
