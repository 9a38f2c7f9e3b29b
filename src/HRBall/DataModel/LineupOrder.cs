/*
 * Names every lineup slot, with attributes giving its side (Batter or Pitcher), its Order within
 * its group and, for bench and pitching slots, a LineupPosition. Order restarts in each group, so
 * Order alone does not identify a slot: BATTER_1, BENCH_1, START_1, RELIEF_1 and CL all have Order
 * 1. Starter marks only the nine batting slots and the five START slots.
 */
namespace HRBall.DataModel
{
	public enum LineupOrder
	{
		[Starter]
		[Batter]
		[Order(1)]
		BATTER_1,
		[Order(2)]
		[Batter]
		[Starter]
		BATTER_2,
		[Order(3)]
		[Batter]
		[Starter]
		BATTER_3,
		[Batter]
		[Order(4)]
		[Starter]
		BATTER_4,
		[Order(5)]
		[Starter]
		[Batter]
		BATTER_5,
		[Order(6)]
		[Batter]
		[Starter]
		BATTER_6,
		[Starter]
		[Order(7)]
		[Batter]
		BATTER_7,
		[Starter]
		[Order(8)]
		[Batter]
		BATTER_8,
		[Starter]
		[Order(9)]
		[Batter]
		BATTER_9,
		/// <summary>
		/// Implicit values follow declaration order: BATTER_9 is 8, BENCH_1 is 9, START_1 is 11 and
		/// CL is 19. The BATTER_ slots carry no LineupPosition.
		/// </summary>
		[Order(1)]
		[Batter]
		[LineupPosition(LineupPosition.BP)]
		BENCH_1,
		[Order(2)]
		[LineupPosition(LineupPosition.BP)]
		[Batter]
		BENCH_2,
		[Starter]
		[Order(1)]
		[Pitcher]
		[LineupPosition(LineupPosition.SP)]
		START_1,
		[Pitcher]
		[Order(2)]
		[Starter]
		[LineupPosition(LineupPosition.SP)]
		START_2,
		[Starter]
		[Order(3)]
		[LineupPosition(LineupPosition.SP)]
		[Pitcher]
		START_3,
		[LineupPosition(LineupPosition.SP)]
		[Pitcher]
		[Starter]
		[Order(4)]
		START_4,
		[Order(5)]
		[Pitcher]
		[Starter]
		[LineupPosition(LineupPosition.SP)]
		START_5,
		[Order(1)]
		[Pitcher]
		[LineupPosition(LineupPosition.RP)]
		RELIEF_1,
		[Order(2)]
		[LineupPosition(LineupPosition.RP)]
		[Pitcher]
		RELIEF_2,
		[Order(3)]
		[LineupPosition(LineupPosition.RP)]
		[Pitcher]
		RELIEF_3,
		[Pitcher]
		[Order(1)]
		[LineupPosition(LineupPosition.CL)]
		CL
	}
}
