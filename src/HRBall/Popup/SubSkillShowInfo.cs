using System.Collections.Generic;
using HRBall.DataModel;

namespace HRBall.Popup
{
	/// <summary>
	/// One sub-skill slot row of the in-game battle detail: the skill (null for an empty slot),
	/// whether it fired in this at-bat, and whether its player bats.
	/// </summary>
	public class SubSkillShowInfo
	{
		public bool isBatter;
		public bool bTriggered;
		public SubSkill subSkill;
	}

	/// <summary>
	/// Orders the rows: fired skills, then the other skills by slot, then empty slots.
	/// </summary>
	public class CompareSubSkillShowInfo : IComparer<SubSkillShowInfo>
	{
		public int Compare(SubSkillShowInfo a, SubSkillShowInfo b)
		{
			if ((a.subSkill == null) != (b.subSkill == null))
				return a.subSkill == null ? 1 : -1;
			if (a.subSkill == null)
				return 0;
			if (a.bTriggered != b.bTriggered)
				return a.bTriggered ? -1 : 1;
			return a.subSkill.slot.CompareTo(b.subSkill.slot);
		}
	}
}
