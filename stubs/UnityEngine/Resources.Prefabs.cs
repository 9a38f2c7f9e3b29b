// Stands in for the prefabs of a Unity project's Resources folders: none are written, so Resources.Load gives
// null for them unless the start (host/) registers one here, as the scene's assets would hold it (objects and
// components the code finds, no art).
using System.Collections.Generic;

namespace UnityEngine
{
	public static partial class Resources
	{
		/// <summary>Prefabs by Resources path ("View/DownloadView"), kept inactive.</summary>
		public static readonly Dictionary<string, GameObject> Prefabs = new Dictionary<string, GameObject>();
	}
}
