/*
 * Pairs a clan member sort key with a sort direction.
 */
using HRBall.DataModel;

namespace HRBall.DataModel
{
	public class ClanMemberSorting
	{
		public ClanMemberSort clanMemberSort;
		public ClanSortOrder clanSortOrder;
	}
}
