/*
 * Groups three Friend lists: current friends, recommended friends and revoked friends.
 */
using System.Collections.Generic;

namespace HRBall.DataModel
{
	public class FriendData
	{
		public List<Friend> friends;
		public List<Friend> recommend;
		public List<Friend> revokedFriends;
	}
}
