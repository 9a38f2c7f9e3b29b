/*
 * Accessor over one stored value that ignores the target object: GetValue returns the value,
 * SetValue replaces it, Exists always reports true, and Remove always throws.
 */
using System;

namespace Valvador.Data {
	internal class ValueAccessor : IDataMemberAccessor {
		Type type;
		object value;

		public ValueAccessor(Type type, object value) {
			this.type = type;
			this.value = value;
		}

		public Type Type {
			get { return type; }
		}

		public object GetValue(object obj) {
			return value;
		}

		public void SetValue(object obj, object value) {
			this.value = value;
		}

		public bool Remove(object obj) {
			throw new Exception("Value is not removable");
		}

		public bool Exists(object obj) {
			return true;
		}
	}
}
