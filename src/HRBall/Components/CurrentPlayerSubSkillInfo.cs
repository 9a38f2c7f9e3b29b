using UnityEngine;
using Valvador.Data;
using HRBall.DataModel;

namespace HRBall.Components
{
	/// <summary>
	/// One sub-skill slot (1-based) of the current player's support-skill card.
	/// </summary>
	public class CurrentPlayerSubSkillInfo : MonoBehaviour
	{
		private IngamePlayer player;
		private int slot;
		private DataEvents dataEvent;

		public void SetInfo(IngamePlayer player, int slot)
		{
			this.player = player;
			this.slot = slot;
		}

		public void SetDataEvent(DataEvents dataEvent)
		{
			this.dataEvent = dataEvent;
		}
	}
}
