/*
 * Binds one data path for a component and delivers its value as a bool, which can be inverted.
 * Bind wraps the component's callback and subscribes it through a DataBinding. It then pushes the
 * current value at once. RebindRelativePath recreates the binding under a new ancestor DataBinder.
 */
using System;
using UnityEngine;

namespace Valvador.Data {
	[Serializable]
	public class BoolDataBinding : IDataBinding {
		public bool Enabled;

		public bool Not;

		public string DataPath;

		DataBinding dataBinding;
		DataMemberDelegate callback;

		public bool TryGetValue(out object value) {
			if (dataBinding == null || dataBinding.DataMember == null) {
				value = null;
				return false;
			}

			if (dataBinding.DataMember.TryGetValue(out value)) {
				value = Convert(value);
				return true;
			}

			return false;
		}

		public DataMember BindedDataMember {
			get { return dataBinding != null ? dataBinding.DataMember : null; }
		}

		/// <summary>
		/// Null becomes false, IConvertible values go through ToBoolean, and any other object
		/// counts as true. Not is applied last. For example, the int 0 with Not set yields true.
		/// </summary>
		object Convert(object value) {
			bool v = false;
			if (value != null) {
				var vv = value as IConvertible;
				if (vv != null) v = vv.ToBoolean(null);
				else v = true; // not bool 
			}
			return Not ? !v : v;
		}

		public bool Bind<T>(Component comp, Action<T> callback) {
			if (Enabled) {
				if (typeof(T) != typeof(bool)) {
					throw new Exception("Not supported type : " + typeof(T).Name);
				}
				// A missing value is mapped to false, so the component's callback always receives
				// a bool.
				this.callback = delegate(DataMember dataMember, bool hasValue, object value) {
					if (hasValue) callback((T)Convert(value));
					else callback((T)(object)false);
				};
				dataBinding = new DataBinding(DataPath, this.callback);
				dataBinding.Bind(comp);

				// Pushes the current value right away, so the component does not wait for the
				// first change.
				CallDelegate();

				return true;
			}
			return false;
		}

		public void Unbind() {
			if (dataBinding != null) {
				dataBinding.Unbind();
				dataBinding = null;
			}
		}

		public void RebindRelativePath(Component comp, DataBinder parent) {
			if (Enabled && dataBinding != null && dataBinding.IsRelativePath) {
				Unbind();
				// Reuses the stored wrapper, since Unbind clears only the DataBinding and not
				// this.callback.
				dataBinding = new DataBinding(DataPath, callback);
				dataBinding.Bind(comp, parent);

				CallDelegate();
			}
		}

		void CallDelegate() {
			if (callback != null && dataBinding != null) {
				if (dataBinding.DataMember != null) {
					dataBinding.DataMember.CallDelegate(callback);
				} else {
					callback(null, false, false);
				}
			}
		}
	}
}
