using System;
using UnityEngine;
using Valvador.LitJson;

namespace Valvador.Net
{
	/// <summary>
	/// Helpers for replies read by hand (outside DataSource and UIManager.WaitForResponse).
	/// </summary>
	public static class NetUtils
	{
		/// <summary>
		/// True when the reply text maps to T, so the caller may read it; a text that does not
		/// (empty, not JSON, another shape) is logged and gives false.
		/// </summary>
		public static bool ProcessRequestError<T>(string text)
		{
			if (string.IsNullOrEmpty(text)) {
				Debug.LogWarning("empty reply for " + typeof(T).Name);
				return false;
			}
			try {
				return JsonMapper.ToObject<T>(text) != null;
			} catch (Exception e) {
				Debug.LogWarning("reply is no " + typeof(T).Name + ": " + e.Message);
				return false;
			}
		}
	}
}
