// Stands in for the prefabs of a Unity project's Resources folders: none are written. Resources.Load gives a blank
// placeholder (Placeholder.cs) for a prefab; the start (host/) registers here what a prefab sets that no code can
// look up, as the scene's assets would hold it (objects and components, no art).
using System.Collections.Generic;

namespace UnityEngine
{
	public static partial class Resources
	{
		/// <summary>Prefabs by Resources path ("View/DownloadView"), kept inactive.</summary>
		public static readonly Dictionary<string, GameObject> Prefabs = new Dictionary<string, GameObject>();
	}
}
