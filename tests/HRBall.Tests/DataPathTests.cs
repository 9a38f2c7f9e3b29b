/*
 * Checks DataPath.Combine: relative parts join, ".." climbs one level, "." stays, and a leading
 * slash replaces the base.
 */
using Valvador.Data;
using Xunit;

namespace HRBall.Tests
{
	public class DataPathTests
	{
		[Fact]
		public void CombineResolvesRelativeAndAbsolutePaths()
		{
			Assert.Equal("user/team/name", DataPath.Combine("user/team", "name"));
			Assert.Equal("user/players", DataPath.Combine("user/team/", "../players"));
			Assert.Equal("user/team", DataPath.Combine("user/team", "."));
			Assert.Equal("/ticker", DataPath.Combine("user", "/ticker"));
		}
	}
}
