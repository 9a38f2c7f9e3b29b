using System.Collections.Generic;

namespace HRBall.DataModel
{
	/// <summary>
	/// The items the client holds (CommonData.item), found by their id.
	/// </summary>
	public class ItemList : List<Item>
	{
		public Item FindItem(int id)
		{
			return Find(i => i.id == id);
		}
	}
}
