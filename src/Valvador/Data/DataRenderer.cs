/*
 * Renders one bound data member by turning each change notice into overridable hooks: a binding
 * switch, a new value, or a clear. Subclasses may also watch named child members. A change in any
 * of them re-reads the bound value through the DataBinder on the same GameObject. These child
 * subscriptions are replaced on each new set and dropped on destroy.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Valvador.Data {
public abstract class DataRenderer : MonoBehaviour {

	string lastDataPath;
	List<DataMember> bindings;
	DataBinder binder;
	
	void OnDestroy() {
		UnsubscribeChildDataChange();
		OnDestoryDataRenderer();
	}
	
	internal virtual void OnDataChange(DataMember dataMember, bool hasValue, object value) {
		var dataPath = dataMember != null ? dataMember.Path : null;
		// OnBindingChange fires only when the member's path differs from the last one seen,
		// including a switch to or from null.
		if (dataPath != lastDataPath) {
			lastDataPath = dataPath;
			OnBindingChange(dataMember);
		}
		if (hasValue) {
			OnDataChange(value);
		} else {
			OnClear();
		}
	}
	
	protected virtual void OnBindingChange(DataMember dataMember) {
	}
	
	protected virtual void OnDestoryDataRenderer() {
	}
	
	internal virtual void OnDataChange(object value) {
	}
	
	internal virtual void OnClear() {
	}
	
	/// <summary>
	/// The path is relative to this transform, such as "Panel/Label"; a missing child yields null.
	/// </summary>
	public GameObject Find(string path) {
		var t = transform.FindChild(path);
		return t != null ? t.gameObject : null;
	}
	
	public GameObject Find(string format, params object[] args) {
		return Find(string.Format(format, args));
	}
	
	public T Find<T>(string path) where T : Component {
		var t = transform.FindChild(path);
		return t != null ? t.GetComponent<T>() : null;
	}
	
	public T Find<T>(string format, params object[] args) where T : Component {
		return Find<T>(string.Format(format, args));
	}
	
	/// <summary>
	/// The passed value is ignored. The current value is read from the binder's bound member, so
	/// any child change redraws the whole bound value.
	/// </summary>
	void OnChildDataChange(DataMember dataMember, bool hasValue, object value) {
		if (binder.BindedDataMember.TryGetValue(out value)) {
			OnDataChange(value);
		} else {
			OnClear();
		}
	}
	
	protected void SubscribeChildDataChange(DataMember dataMember, params string[] members) {
		// Earlier child subscriptions are removed first, so each call replaces the watched set.
		UnsubscribeChildDataChange();
		
		if (binder == null) {
			binder = GetComponent<DataBinder>();
		}
		if (bindings == null) {
			bindings = new List<DataMember>();
		}
		foreach (var member in members) {
			var m = dataMember.GetMember(member, true, false);
			m.Subscribe(OnChildDataChange, 1);
			bindings.Add(m);
		}
	}
	
	protected void UnsubscribeChildDataChange() {
		if (bindings != null) {
			foreach (var m in bindings) {
				m.Unsubscribe(OnChildDataChange);
			}
			bindings.Clear();
		}
	}

}

}
