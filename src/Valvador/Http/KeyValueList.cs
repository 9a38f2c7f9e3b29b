using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace Valvador.Http
{
	/// <summary>
	/// Ordered name/value pairs for a query string, a url-encoded form or a JSON table.
	/// </summary>
	public class KeyValueList
	{
		readonly List<KeyValuePair<string, object>> items = new List<KeyValuePair<string, object>>();

		public KeyValueList()
		{
		}

		/// <summary>
		/// Takes names and values in turn, e.g. ("id", 3, "name", "a").
		/// </summary>
		public KeyValueList(object[] namesAndValues)
		{
			for (int i = 0; i + 1 < namesAndValues.Length; i += 2) {
				Add(Convert.ToString(namesAndValues[i]), namesAndValues[i + 1]);
			}
		}

		public int Count {
			get { return items.Count; }
		}

		public void Add(string name, object value)
		{
			items.Add(new KeyValuePair<string, object>(name, value));
		}

		public void Insert(int index, string name, object value)
		{
			items.Insert(index, new KeyValuePair<string, object>(name, value));
		}

		/// <summary>
		/// "a=1&amp;b=x%20y"; a null value gives an empty one.
		/// </summary>
		public string ToQuery()
		{
			var text = new StringBuilder();
			foreach (var item in items) {
				if (text.Length > 0) {
					text.Append('&');
				}
				text.Append(Uri.EscapeDataString(item.Key)).Append('=').Append(Uri.EscapeDataString(Convert.ToString(item.Value, System.Globalization.CultureInfo.InvariantCulture) ?? ""));
			}
			return text.ToString();
		}

		/// <summary>
		/// The url-encoded form body (HttpRequest.SendObject sends a byte[] as a form).
		/// </summary>
		public byte[] ToForm()
		{
			return Encoding.UTF8.GetBytes(ToQuery());
		}

		public Hashtable ToHashtable()
		{
			var table = new Hashtable();
			foreach (var item in items) {
				table[item.Key] = item.Value;
			}
			return table;
		}
	}
}
