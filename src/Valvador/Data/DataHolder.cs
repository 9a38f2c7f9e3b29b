/*
 * Holds an object set in code and pushes each assignment to this GameObject's DataRenderer
 * components, which are collected once on the first set.
 */
using System;
using System.Collections.Generic;

namespace Valvador.Data {
	public class DataHolder : DataEventSource {
		object data;

		List<DataRenderer> renderers;

		public object Data {
			get { return data; }
			set {
				data = value;

				if (renderers == null) {
					renderers = new List<DataRenderer>(GetComponents<DataRenderer>());
				}
				renderers.ForEach(r => r.OnDataChange(data));
			}
		}

		public int Index { get; set; }

		public string Key { get; set; }

		public object Tag { get; set; }
	}
}
