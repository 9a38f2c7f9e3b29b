/*
 * Holds a clan sort option and order. Copy returns a shallow memberwise clone.
 */
using Valvador.LitJson;

namespace HRBall.DataModel
{
	public class ClanSort
	{
		public ClanSortOption sortOption;
		public ClanSortOrder sortOrder;
		
		public ClanSort Copy() { return (ClanSort)MemberwiseClone(); }
	}
}
