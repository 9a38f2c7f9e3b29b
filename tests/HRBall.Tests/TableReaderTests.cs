/*
 * Feeds TableReader text through OpenString and checks that it skips comment and blank lines,
 * reads a dash as empty, repeats the previous cell on an equals sign, turns percentages into
 * fractions and parses dot decimals whatever the current culture.
 */
using Xunit;

namespace HRBall.Tests
{
	/// <summary>
	/// TableReader's rules for the game's tab-separated tables.
	/// </summary>
	public class TableReaderTests
	{
		[Fact]
		public void SkipsCommentAndBlankLinesReadsDashAsNullAndEqualsAsThePreviousCell()
		{
			var reader = new TableReader();
			Assert.True(reader.OpenString("# comment\n\nA\t-\t=\t7\n  # indented comment\nB\t=\t25%\n"));
			Assert.Equal(3, reader.NumberOfLine);
			Assert.Equal("A", reader.NextString());
			Assert.Equal(string.Empty, reader.NextString());
			// The = copies the empty dash cell, so the given default 5 comes back.
			Assert.Equal(5f, reader.NextFloat(5f));
			Assert.Equal(7, reader.NextInt());
			Assert.True(reader.IsEndOfLine);

			Assert.True(reader.NextRow());
			Assert.Equal(5, reader.NumberOfLine);
			Assert.Equal("B", reader.NextString());
			Assert.Equal("B", reader.NextString());
			Assert.Equal(0.25f, reader.NextFloat());
			Assert.False(reader.NextRow());
			Assert.True(reader.IsEndOfTable);
		}

		[Fact]
		public void ReadsDotDecimalsOnADeviceWhoseCultureWritesCommas()
		{
			var culture = System.Globalization.CultureInfo.CurrentCulture;
			System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
			try {
				var reader = new TableReader();
				Assert.True(reader.OpenString("1.85\t12.5%\n"));
				Assert.Equal(1.85f, reader.NextFloat());
				Assert.Equal(0.125, reader.NextDouble(), 6);
			} finally {
				// Restored in finally so later tests keep the original culture even if an assert
				// fails.
				System.Globalization.CultureInfo.CurrentCulture = culture;
			}
		}
	}
}
