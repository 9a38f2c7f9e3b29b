/*
 * Base component whose subclass's BindAll binds its IDataBinding fields in Awake. It keeps only
 * the bindings that succeeded, rebinds them when an ancestor DataBinder rebinds, and unbinds them
 * all on destroy.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Valvador.Data {
	public abstract class DataBindingTarget : MonoBehaviour {
		List<IDataBinding> dataBindings = new List<IDataBinding>();

		void Awake() {
			BindAll();
		}

		void OnDestroy() {
			UnbindAll();
		}

		protected abstract void BindAll();

		protected void Bind<T>(IDataBinding dataBinding, Action<T> callback) {
			if (dataBinding != null) {
				if (dataBinding.Bind(this, callback)) {
					dataBindings.Add(dataBinding);
				}
			}
		}

		internal void RebindRelativePath(DataBinder parent) {
			dataBindings.ForEach(d => d.RebindRelativePath(this, parent));
		}

		void UnbindAll() {
			dataBindings.ForEach(d => d.Unbind());
			dataBindings.Clear();
		}
	}
}
