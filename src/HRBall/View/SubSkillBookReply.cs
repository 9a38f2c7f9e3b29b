using HRBall.DataModel;

namespace HRBall.View
{
	/// <summary>
	/// The user's sub-skill books for the inventory screen's skill tab.
	/// </summary>
	public class SubSkillBookReply
	{
		public bool error;
		public SubSkillBookData data;
	}
}
