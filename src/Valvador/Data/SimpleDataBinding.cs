/*
 * Binds one data path and passes its value to a component callback cast to T, with no conversion.
 * Bind pushes the current value at once, and RebindRelativePath recreates the binding under a new
 * ancestor DataBinder.
 */
using System;
using UnityEngine;

namespace Valvador.Data {
	[Serializable]
	public class SimpleDataBinding : IDataBinding {
		public bool Enabled;

		public string DataPath;

		DataBinding dataBinding;
		DataMemberDelegate callback;

		public bool TryGetValue(out object value) {
			if (dataBinding == null || dataBinding.DataMember == null) {
				value = null;
				return false;
			}

			return dataBinding.DataMember.TryGetValue(out value);
		}

		public DataMember BindedDataMember {
			get { return dataBinding != null ? dataBinding.DataMember : null; }
		}

		public bool Bind<T>(Component comp, Action<T> callback) {
			if (Enabled) {
				// default(T) is null only for reference and nullable types, and those receive null
				// when there is no value. For value types the callback is simply skipped.
				if (default(T) == null) { // check reference type or Nullable<T> 
					this.callback = delegate(DataMember dataMember, bool hasValue, object value) {
						// The member's value must already be a T, because the cast does no
						// conversion.
						callback(hasValue ? (T)value : default(T));
					};
				} else {
					this.callback = delegate(DataMember dataMember, bool hasValue, object value) {
						if (hasValue) callback((T)value);
					};
				}
				dataBinding = new DataBinding(DataPath, this.callback);
				dataBinding.Bind(comp);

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
					callback(null, false, null);
				}
			}
		}
	}
}
