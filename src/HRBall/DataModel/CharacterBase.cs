using System.Collections.Generic;

namespace HRBall.DataModel
{
	/// <summary>
	/// The look of the team's own character: the resources of its body, costume and hair (empty
	/// while the team is not created).
	/// </summary>
	public class CharacterBase
	{
		public int characterNo;
		public string body = "";
		public string dressAlter = "";
		public string hair = "";
	}

	/// <summary>
	/// The team's own character (the "player" part of the sign-in team reply's data).
	/// </summary>
	public class PlayerCharacter
	{
		public int characterNo;
	}

	/// <summary>
	/// The team's tactics part of the sign-in team reply's data: the star players' ids.
	/// </summary>
	public class TacticsInfo
	{
		public long[] starPlayerInfo;
	}
}
