/*
 * Holds clan search filters. Copy is a shallow clone, so the copy shares the selectTeam list.
 */
using System.Collections.Generic;

using Valvador.LitJson;

namespace HRBall.DataModel
{
	public class ClanSearch
	{
		public List<TeamOrigin> selectTeam;
		public string searchTeamName;
		
		public ClanSearch Copy() { return (ClanSearch)MemberwiseClone(); }
	}
}
