/*
 * Relays interaction messages received by its GameObject to each DataEvents entry in OnEvent,
 * passing itself as the source. Nothing here calls the private handlers; Unity message dispatch
 * can reach private methods by their names. ForwardEvent is the public entry and passes the given
 * GameObject through unchanged. DataEvents holds one optional delegate per event, and each Fire
 * method invokes its delegate only when it is set, so unset events are ignored without error.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Valvador.Data {
	public class DataEventSource : MonoBehaviour {
		/// <summary>
		/// Every entry receives every event in list order. An empty list makes each handler a
		/// no-op.
		/// </summary>
		public List<DataEvents> OnEvent = new List<DataEvents>();

		public void ForwardEvent(GameObject go) {
			OnEvent.ForEach(h => h.FireOnForwardEvent(this, go));
		}

		void OnHover(bool isOver) {
			OnEvent.ForEach(h => h.FireOnHover(this, isOver));
		}

		void OnPress(bool pressed) {
			OnEvent.ForEach(h => h.FireOnPress(this, pressed));
		}

		void OnClick() {
			OnEvent.ForEach(h => h.FireOnClick(this));
		}

		void OnDoubleClick() {
			OnEvent.ForEach(h => h.FireOnDoubleClick(this));
		}

		void OnLongPress() {
			OnEvent.ForEach(h => h.FireOnLongPress(this));
		}

		void OnSelect(bool selected) {
			OnEvent.ForEach(h => h.FireOnSelect(this, selected));
		}

		void OnDrag(Vector2 delta) {
			OnEvent.ForEach(h => h.FireOnDrag(this, delta));
		}

		void OnDrop(GameObject go) {
			OnEvent.ForEach(h => h.FireOnDrop(this, go));
		}

		void OnInput(string text) {
			OnEvent.ForEach(h => h.FireOnInput(this, text));
		}

		void OnSubmit() {
			OnEvent.ForEach(h => h.FireOnSubmit(this));
		}

		void OnScroll(float delta) {
			OnEvent.ForEach(h => h.FireOnScroll(this, delta));
		}
	}

	/// <summary>
	/// Listeners assign only the actions they need, and the others stay null.
	/// </summary>
	public class DataEvents {
		public Action<DataEventSource, bool> OnHover;
		public Action<DataEventSource, bool> OnPress;
		public Action<DataEventSource> OnClick;
		public Action<DataEventSource> OnDoubleClick;
		public Action<DataEventSource, bool> OnSelect;
		public Action<DataEventSource, Vector2> OnDrag;
		public Action<DataEventSource, GameObject> OnDrop;
		public Action<DataEventSource, string> OnInput;
		public Action<DataEventSource> OnSubmit;
		public Action<DataEventSource, float> OnScroll;
		public Action<DataEventSource, GameObject> OnForwardEvent;
		public Action<DataEventSource> OnLongPress;

		/// <summary>
		/// The dataBinder parameter takes any DataEventSource, including a DataHolder.
		/// </summary>
		public void FireOnHover(DataEventSource dataBinder, bool isOver) {
			if (OnHover != null) OnHover(dataBinder, isOver);
		}

		public void FireOnPress(DataEventSource dataBinder, bool pressed) {
			if (OnPress != null) OnPress(dataBinder, pressed);
		}

		public void FireOnClick(DataEventSource dataBinder) {
			if (OnClick != null) OnClick(dataBinder);
		}

		public void FireOnDoubleClick(DataEventSource dataBinder) {
			if (OnDoubleClick != null) OnDoubleClick(dataBinder);
		}

		public void FireOnSelect(DataEventSource dataBinder, bool selected) {
			if (OnSelect != null) OnSelect(dataBinder, selected);
		}

		public void FireOnDrag(DataEventSource dataBinder, Vector2 delta) {
			if (OnDrag != null) OnDrag(dataBinder, delta);
		}

		public void FireOnDrop(DataEventSource dataBinder, GameObject go) {
			if (OnDrop != null) OnDrop(dataBinder, go);
		}

		public void FireOnInput(DataEventSource dataBinder, string text) {
			if (OnInput != null) OnInput(dataBinder, text);
		}

		public void FireOnSubmit(DataEventSource dataBinder) {
			if (OnSubmit != null) OnSubmit(dataBinder);
		}

		public void FireOnScroll(DataEventSource dataBinder, float delta) {
			if (OnScroll != null) OnScroll(dataBinder, delta);
		}

		public void FireOnForwardEvent(DataEventSource dataBinder, GameObject go) {
			if (OnForwardEvent != null) OnForwardEvent(dataBinder, go);
		}

		public void FireOnLongPress(DataEventSource dataBinder) {
			if (OnLongPress != null) OnLongPress(dataBinder);
		}
	}
}
