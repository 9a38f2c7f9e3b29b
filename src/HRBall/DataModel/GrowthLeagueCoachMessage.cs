/*
 * Declares an empty GrowthLeagueCoachMessage type with no fields or methods.
 */
using Valvador.LitJson;

namespace HRBall.DataModel
{
	public class GrowthLeagueCoachMessage
	{
	}
}
