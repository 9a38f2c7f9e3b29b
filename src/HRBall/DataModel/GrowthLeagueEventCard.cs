/*
 * Empty type, used as the event-card field of GrowthLeagueSchedule.
 */
using Valvador.LitJson;

namespace HRBall.DataModel
{
	public class GrowthLeagueEventCard
	{
	}
}
