using System;

namespace HRBall.DataModel
{
	/// <summary>
	/// Marks a ScenarioItemEnum member with the action the item does.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public class ScenarioItemActionAttribute : Attribute
	{
		public ScenarioItemAction action;

		public ScenarioItemActionAttribute(ScenarioItemAction action)
		{
			this.action = action;
		}
	}
}
