/*
 * Tests weighted random draws from SimulationTable and PaResultSimulationTable, using a seeded
 * UnityEngine.Random so the counts can be repeated.
 */
using HRBall.DataModel;
using HRBall.Simulation;
using UnityEngine;
using Xunit;

namespace HRBall.Tests
{
	public class SimulationTableTests
	{
		/// <summary>
		/// Draws from the table the given number of times and counts how often the code comes up.
		/// It reads the shared UnityEngine.Random state, so callers seed it first.
		/// </summary>
		static int Count<T>(SimulationTable<T> table, T code, int draws)
		{
			int n = 0;
			for (int i = 0; i < draws; i++)
			{
				if (table.Random.Equals(code)) n++;
			}
			return n;
		}

		[Fact]
		public void RandomPicksCodesByTheirWeights()
		{
			var table = new SimulationTable<PaResultCode>();
			table.Add(PaResultCode.HR, 1f);
			table.Add(PaResultCode.GO, 3f);

			Random.InitState(11);
			// HR has weight 1 out of a total of 4, so 4000 draws should give about 1000 hits,
			// within 900 to 1100.
			Assert.InRange(Count(table, PaResultCode.HR, 4000), 900, 1100);
			// A point of 1.5 lies past HR's weight of 1, so GO is the expected pick.
			Assert.Equal(PaResultCode.GO, table.Select(1.5f));
		}

		[Fact]
		public void PaResultTableIsNormalizedAndDrawsTheSameWithTheSameSeed()
		{
			var table = new PaResultSimulationTable();
			// NONE IFFO OFFO PFO GO LO AO IFH H1 H2 H3 HR; the negative weight counts as 0.
			table.Add(PaResultSimulationTable.codes, new float[] { 6f, 0f, 0f, 1f, 2f, -1f, 1f, 0f, 1f, 0f, 0f, 1f });
			table.Normalize();
			Assert.Equal(1f, table.Total, 4);
			Assert.Equal(2f / 12f, table.Avg, 4);

			Random.InitState(5);
			// NONE has 6 of the 12 counted weight, so about half of 6000 draws, near 3000, are
			// expected.
			Assert.InRange(Count(table, PaResultCode.NONE, 6000), 2800, 3200);
			// Seeding again with 5 must replay the same sequence of draws.
			Random.InitState(5);
			PaResultCode first = table.Random;
			PaResultCode second = table.Random;
			Random.InitState(5);
			Assert.Equal(first, table.Random);
			Assert.Equal(second, table.Random);
		}
	}
}
