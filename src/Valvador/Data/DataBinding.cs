/*
 * Resolves one data path to a DataMember from the DataSource singleton and subscribes a callback
 * to it. Paths starting with "/" are absolute. Other paths are combined with the full path of the
 * nearest ancestor DataBinder, found by walking up the transform unless a parent is passed. When
 * that parent has no full path, only the member type is derived through DataAccessors, and nothing
 * is subscribed.
 */
using System;
using UnityEngine;

namespace Valvador.Data {
	public class DataBinding {
		DataMemberDelegate callback;
		string bindedDataPath;

		public DataBinding(string dataPath, DataMemberDelegate callback) {
			DataPath = dataPath;
			FullPath = null;
			IsRelativePath = false;
			Binded = false;
			this.callback = callback;
		}

		public string DataPath { get; private set; }
		public string FullPath { get; private set; }
		public Type Type { get; private set; }
		public bool Binded { get; private set; }
		public bool IsRelativePath { get; private set; }
		public DataMember DataMember { get; private set; }

		public void Bind(Component comp, DataBinder parent = null) {
			if (Binded && bindedDataPath == DataPath) {
				return;
			}
			Unbind();

			// A DataBinder starts its search at its transform's parent, so it is never its own
			// parent. It passes 0 to Subscribe, while other components pass 1.
			var asRoot = comp is DataBinder;

			IsRelativePath = !DataPath.StartsWith("/");
			if (IsRelativePath) {
				if (parent == null) {
					var t = comp.transform;
					if (asRoot) t = t.parent;
					while (t != null && parent == null) {
						parent = t.GetComponent<DataBinder>();
						t = t.parent;
					}
				}
				if (parent == null) throw new Exception("No parent DataBinder");

				if (parent.FullPath != null) FullPath = Valvador.Data.DataPath.Combine(parent.FullPath, DataPath);
			} else {
				FullPath = DataPath;
			}

			if (FullPath != null) {
				DataMember = SingletonMonoBehaviour<DataSource>.Instance.GetDataMember(FullPath);
				if (DataMember != null) {
					if (callback != null) {
						DataMember.Subscribe(callback, asRoot ? 0 : 1);
					}
					Type = DataMember.Type;
				}
			} else if (parent != null) {
				var accessor = DataAccessors.Get(parent.Type);

				// Empty or "." means the parent's own type. Otherwise each segment steps through
				// member accessors: for "a/b", the result is the type of b on the type of a on the
				// parent's type.
				if (string.IsNullOrEmpty(DataPath) || DataPath == ".") {
					Type = accessor.Type;
				} else {
					var paths = DataPath.Split('/');
					for (int i = 0; i < paths.Length - 1; i++) {
						accessor = DataAccessors.Get(accessor.GetMemberAccessor(paths[i]).Type);
					}
					Type = accessor.GetMemberAccessor(paths[paths.Length - 1]).Type;
				}
			}

			bindedDataPath = DataPath;
			Binded = true;
		}

		public void Unbind() {
			if (DataMember != null) {
				if (callback != null) {
					DataMember.Unsubscribe(callback);
				}
				DataMember = null;
			}

			if (Binded) {
				FullPath = null;
				bindedDataPath = null;
				Type = null;
				IsRelativePath = false;

				// The callback is dropped too, so rebinding needs a new DataBinding, as callers
				// do.
				callback = null;

				Binded = false;
			}
		}
	}
}
