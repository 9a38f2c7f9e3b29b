/*
 * Component that binds a node of the hierarchy to data in one of three modes: a fixed path, a type
 * name only, or a redirection path whose string value names the real path. Bind resolves the
 * binding and records its type. It then re-resolves the relative bindings of descendant targets
 * and nested DataBinders, and finally pushes the current values to the DataRenderer components on
 * this object. FullPath, Type and BindedDataMember bind lazily if not yet bound. Unbind clears
 * subscriptions before each rebind and on destroy.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Valvador.Data {
	public class DataBinder : DataEventSource {
		[SerializeField]
		private DataBindingTypes dataBindingType;
		[SerializeField]
		private string dataPath;
		[SerializeField]
		private string dataType;

		public bool HttpGet;

		private DataBinding dataBinding;

		private DataBinding redirectionBinding;

		private bool binded;
		private string bindedDataPath;

		private Type type;

		List<DataRenderer> renderers;

		public DataBindingTypes DataBindingType {
			get { return dataBindingType; }
		}

		public string DataPath {
			get { return dataPath; }
			// Setting null while a data type is configured switches to DataType mode. Any other
			// assignment forces DataPath mode, so assigning a path leaves redirection mode.
			set {
				if (value == null && !string.IsNullOrEmpty(dataType)) {
					Unbind();
					dataBindingType = DataBindingTypes.DataType;
				} else if (dataBindingType != DataBindingTypes.DataPath) {
					Unbind();
					dataBindingType = DataBindingTypes.DataPath;
				}
				dataPath = value;
				Bind();
			}
		}

		public string FullPath {
			get {
				if (!binded) Bind();
				return dataBinding != null ? dataBinding.FullPath : null;
			}
		}

		public Type Type {
			get {
				if (!binded) {
					// Outside DataPath mode the type comes from the stored type name, without
					// binding.
					if (dataBindingType != DataBindingTypes.DataPath) return DataType.GetType(dataType);
					Bind();
				}
				return type;
			}
		}

		public DataMember BindedDataMember {
			get {
				if (!binded) Bind();
				if (dataBinding == null) return null;
				if (redirectionBinding == null) return dataBinding.DataMember;
				return redirectionBinding.DataMember;
			}
		}

		void Awake() {
			DataRenderer[] _renderers = GetComponents<DataRenderer>();
			if (_renderers.Length > 0) renderers = new List<DataRenderer>(_renderers);

			Bind();
		}

		void Start() {
			if (HttpGet && dataBindingType == DataBindingTypes.DataPath) {
				SingletonMonoBehaviour<DataSource>.Instance.HttpGet(DataPath);
			}
		}

		void OnDestroy() {
			Unbind();
		}

		internal void Rebind() {
			Unbind();
			Bind();
		}

		public void Refresh() {
			if (redirectionBinding != null && redirectionBinding.DataMember != null) {
				redirectionBinding.DataMember.CallDelegate(OnRedirectionChange);
			}
			if (dataBinding != null && dataBinding.DataMember != null) {
				dataBinding.DataMember.CallDelegate(OnDataChange);
			}
		}

		void Bind(DataBinder parent = null) {
			// Repeated lazy calls return here while the bound path is unchanged.
			if (binded && bindedDataPath == dataPath) return;
			Unbind();

			switch (dataBindingType) {
				case DataBindingTypes.DataPath:
					dataBinding = new DataBinding(dataPath, OnDataChange);
					dataBinding.Bind(this, parent);
					type = dataBinding.Type;
					bindedDataPath = dataPath;
					break;
				case DataBindingTypes.DataType:
					type = DataType.GetType(dataType);
					bindedDataPath = dataType;
					break;
				case DataBindingTypes.DataRedirection:
					// Only the redirection path is subscribed here. Refresh below feeds its
					// current value to OnRedirectionChange, which creates dataBinding.
					redirectionBinding = new DataBinding(dataPath, OnRedirectionChange);
					redirectionBinding.Bind(this, parent);
					type = DataType.GetType(dataType);
					bindedDataPath = dataPath;
					break;
			}
			binded = true;

			// Descendants with relative paths resolve against this binder, so they must be rebound
			// whenever it binds.
			RebindChildren(this, transform, false);

			Refresh();
		}

		void Unbind() {
			if (dataBinding != null) {
				dataBinding.Unbind();
				dataBinding = null;
			}
			if (redirectionBinding != null) {
				redirectionBinding.Unbind();
				redirectionBinding = null;
			}
			if (binded) {
				binded = false;
				type = null;
			}
		}


		/// <summary>
		/// Walks the transform tree depth-first. The first DataBinder met on a branch is handed the
		/// new parent and rebinds its own subtree, so the walk stops there. The root call passes
		/// false, so this binder is not treated as its own child.
		/// </summary>
		void RebindChildren(DataBinder parent, Transform t, bool rebindDataBinder) {
			DataBinder child;
			if (rebindDataBinder) {
				child = t.GetComponent<DataBinder>();
				if (child != null) {
					child.OnParentChange(parent);
					return;
				}
			}

			foreach (DataBindingTarget target in t.GetComponents<DataBindingTarget>()) {
				target.RebindRelativePath(parent);
			}

			for (int i = 0, childCount = t.childCount; i < childCount; i++) {
				RebindChildren(parent, t.GetChild(i), true);
			}
		}

		/// <summary>
		/// DataType binders have no path. Path-based binders rebind only when their binding is
		/// missing or relative.
		/// </summary>
		void OnParentChange(DataBinder parent) {
			if (dataBindingType != DataBindingTypes.DataType) {
				if (dataBinding == null || dataBinding.IsRelativePath || (redirectionBinding != null && redirectionBinding.IsRelativePath)) {
					Unbind();
					Bind(parent);
				}
			}
		}

		/// <summary>
		/// The redirection value becomes the target path, and a null or non-string value drops the
		/// data binding. Children are rebound and renderers refreshed only when the path actually
		/// changed.
		/// </summary>
		void OnRedirectionChange(DataMember dataMember, bool hasValue, object value) {
			string path = value as string;
			string current = dataBinding != null ? dataBinding.DataPath : null;
			if (current != path) {
				if (dataBinding != null) {
					dataBinding.Unbind();
					dataBinding = null;
				}
				if (path != null) {
					dataBinding = new DataBinding(path, OnDataChange);
					dataBinding.Bind(this);
				}
				RebindChildren(this, transform, false);
				if (dataBinding != null && dataBinding.DataMember != null) {
					dataBinding.DataMember.CallDelegate(OnDataChange);
				}
			}
		}

		void OnDataChange(DataMember dataMember, bool hasValue, object value) {
			if (renderers != null) {
				renderers.ForEach(r => r.OnDataChange(dataMember, hasValue, value));
			}
		}
	}
}
