using System.Collections.Generic;

namespace HRBall.DataModel
{
	/// <summary>
	/// What a derby's result unlocks: players and items, each with its id and the data the client keeps.
	/// UpdateCommonData writes them into CommonData before the unlock popups look them up by id.
	/// </summary>
	public class MiniGameUnlockInfo
	{
		public List<MiniGameUnlockPlayer> unlockPlayers = new List<MiniGameUnlockPlayer>();
		public List<MiniGameUnlockItem> unlockItems = new List<MiniGameUnlockItem>();

		/// <summary>
		/// Adds each unlocked player and item the client does not hold yet.
		/// </summary>
		public void UpdateCommonData()
		{
			foreach (MiniGameUnlockPlayer info in unlockPlayers)
			{
				if (info.player != null && CommonData.FindPlayer(info.unlockPlayerID) == null)
				{
					CommonData.players.Add(info.player);
				}
			}

			foreach (MiniGameUnlockItem info in unlockItems)
			{
				if (info.item != null && CommonData.item.FindItem(info.unlockItemID) == null)
				{
					CommonData.item.Add(info.item);
				}
			}
		}
	}

	public class MiniGameUnlockPlayer
	{
		public long unlockPlayerID;
		public Player player;
	}

	public class MiniGameUnlockItem
	{
		public int unlockItemID;
		public Item item;
	}
}
