/*
 * Binds several data paths and delivers them to a component as one string, either joined with
 * commas or passed to string.Format. A change in any member runs the same callback, which rebuilds
 * the whole string from all current values. Only string targets are accepted.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Valvador.Data {
	[Serializable]
	public class FormattedStringDataBinding : IDataBinding {
		public string[] DataPaths;
		public string Format;

		DataBinding[] dataBindings;
		DataMemberDelegate callback;

		/// <summary>
		/// Fails if any member is unbound or lacks a value, so no partial string is produced. For
		/// example, values 3 and "x" with Format "{0} of {1}" give "3 of x", and with no Format
		/// they give "3,x".
		/// </summary>
		public bool TryGetValue(out object value) {
			value = null;
			if (dataBindings == null) {
				return false;
			}
			var len = dataBindings.Length;

			if (string.IsNullOrEmpty(Format)) {
				var s = new string[len];
				for (var i = 0; i < len; i++) {
					object v;
					var d = dataBindings[i].DataMember;
					if (d == null) return false;
					if (!d.TryGetValue(out v)) return false;
					s[i] = v != null ? v.ToString() : null;
				}
				value = string.Join(",", s);
			} else {
				var v = new object[len];
				for (var i = 0; i < len; i++) {
					object subValue;
					var d = dataBindings[i].DataMember;
					if (d == null) return false;
					if (!d.TryGetValue(out subValue)) return false;
					v[i] = subValue;
				}
				value = string.Format(Format, v);
			}

			return true;
		}

		public bool Bind<T>(Component comp, Action<T> callback) {
			if (typeof(T) != typeof(string)) {
				throw new Exception("Not supported type : " + typeof(T).Name);
			}
			if (DataPaths != null && DataPaths.Length > 0) {
				this.callback = (dataMember, hasValue, v) => {
					object value = null;
					// A null dataMember sends null. Otherwise TryGetValue can still leave null
					// when another member lacks a value.
					if (dataMember != null) TryGetValue(out value);
					callback((T)value);
				};

				var bindings = new List<DataBinding>();
				foreach (var path in DataPaths) {
					var binding = new DataBinding(path, this.callback);
					binding.Bind(comp);
					bindings.Add(binding);
				}
				dataBindings = bindings.ToArray();
				CallDelegate();
				return true;
			}
			return false;
		}

		public void Unbind() {
			if (dataBindings != null) {
				foreach (var dataBinding in dataBindings) {
					dataBinding.Unbind();
				}
				dataBindings = null;
			}
		}

		/// <summary>
		/// Only relative bindings are replaced, in place, so array positions stay aligned with
		/// DataPaths.
		/// </summary>
		public void RebindRelativePath(Component comp, DataBinder parent) {
			if (dataBindings != null) {
				bool hasRelativePath = false;
				for (int i = 0; i < dataBindings.Length; i++) {
					if (dataBindings[i].IsRelativePath) {
						dataBindings[i].Unbind();
						var newBinding = new DataBinding(DataPaths[i], callback);
						newBinding.Bind(comp, parent);
						dataBindings[i] = newBinding;
						hasRelativePath = true;
					}
				}
				if (hasRelativePath) {
					CallDelegate();
				}
			}
		}

		/// <summary>
		/// Triggering through the first binding is enough, because the callback reads every binding
		/// through TryGetValue.
		/// </summary>
		void CallDelegate() {
			if (callback != null && dataBindings != null && dataBindings.Length > 0) {
				if (dataBindings[0].DataMember != null) {
					dataBindings[0].DataMember.CallDelegate(callback);
				} else {
					callback(null, false, null);
				}
			}
		}
	}
}
