/*
 * Renders a collection value as child GameObjects, one per entry. Entries are keyed by list index,
 * by keyed-list item key, by dictionary key, or by '.' for a single value. On each data change,
 * UpdateItemData rebuilds the key-to-value map. UpdateItems then sends children whose keys
 * vanished to a pool, reuses or instantiates children for the remaining keys, and trims the pool
 * to ItemPoolSize. With a DataMember, renamed children get their key as their DataBinder path;
 * with a raw value, the panel fills each child's DataHolder and calls RenderItem.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using Valvador.Resource;

namespace Valvador.Data
{

    public abstract partial class DataPanel : DataRenderer
    {
        
        /// <summary>
        /// Returning false skips an item. It receives list items and dictionary values, never keys.
        /// </summary>
        public delegate bool FilterDelegate(object value);

        public delegate void RenderItemDelegate(GameObject go, object value);

        public delegate void CreateItemDelegate(GameObject go);

        /// <summary>
        /// When null, GetItemPrefab loads it from ItemPrefabPath and caches it here.
        /// </summary>
        public GameObject ItemPrefab;
        public string ItemPrefabPath;
        /// <summary>
        /// Number of inactive pooled items kept after an update; any beyond this are destroyed.
        /// </summary>
        public int ItemPoolSize;

        /// <summary>
        /// True when the last data arrived with a DataMember; it decides whether children are bound
        /// by path or filled directly.
        /// </summary>
        private bool binded;

        public FilterDelegate Filter {
            get;
            set;
        }

        public RenderItemDelegate RenderItem {
            get;
            set;
        }

        public CreateItemDelegate OnCreateItem {
            get;
            set;
        }

        /// <summary>
        /// Key-to-value map from the last data change. Keys are strings, so list positions become
        /// '0', '1' and so on.
        /// </summary>
        protected Dictionary<string, object> items = new Dictionary<string, object>();

        /// <summary>
        /// Registers the listener for future children through OnChildEvent and adds it now to every
        /// active child, creating a DataEventSource where one is missing.
        /// </summary>
        public void AddChildEventListener(DataEvents listener)
        {
            this.OnChildEvent.Add (listener);

            foreach (var child in this.children.Values)
            {
                var eventSource = child.GetComponent<DataEventSource>() ?? child.AddComponent<DataEventSource>();
                eventSource.OnEvent.Add(listener);
            }
        }

        /// <summary>
        /// Also walks pooled items, because they keep their listeners while pooled.
        /// </summary>
        public void RemoveChildEventListener(DataEvents listener)
        {
            this.OnChildEvent.Remove (listener);

            foreach (var child in this.children.Values.Concat(this.itemPool))
            {
                var eventSource = child.GetComponent<DataEventSource>();
                if(eventSource != null)
                {
                    eventSource.OnEvent.Remove(listener);
                }
            }
        }

        private List<DataEvents> OnChildEvent = new List<DataEvents>();
        
        /// <summary>
        /// Items not currently shown. DequeuePool reuses them by name first, so a child that
        /// returns under the same key keeps its name and binding.
        /// </summary>
        private List<GameObject> itemPool = new List<GameObject>();
        /// <summary>
        /// Active children keyed by item key.
        /// </summary>
        private Dictionary<string, GameObject> children = new Dictionary<string, GameObject>();

        protected GameObject GetItemPrefab ()
        {
            if (this.ItemPrefab == null && !string.IsNullOrEmpty (this.ItemPrefabPath))
            {
                this.ItemPrefab = ResourceLoader.Load<GameObject> (this.ItemPrefabPath);
            }
            return this.ItemPrefab;
        }

        public GameObject GetChild(int index)
        {
            return this.GetChild (index.ToString());
        }

        protected GameObject GetChild (string key)
        {
            GameObject ret;
            if (this.children.TryGetValue (key, out ret))
            {
                return ret;
            }
            return null;
        }

        /// <summary>
        /// Parents the copy under the panel with an identity local transform and the panel's layer,
        /// then lets OnCreateItem adjust it.
        /// </summary>
        protected virtual GameObject InstantiateChild ()
        {
            var go = GameObject.Instantiate (this.GetItemPrefab ()) as GameObject;
            var transform = go.transform;

            transform.parent = this.transform;
            transform.localPosition = Vector3.zero;
            transform.localRotation = Quaternion.identity;
            transform.localScale = Vector3.one;
            go.layer = this.gameObject.layer;

            if (this.OnCreateItem != null)
            {
                this.OnCreateItem (go);
            }

            return go;
        }

        /// <summary>
        /// Names the child '&lt;prefab&gt;-&lt;key&gt;', for example 'Item-3', which lets
        /// DequeuePool find the item that showed this key before. Only a child whose name changes
        /// needs its DataBinder path reset.
        /// </summary>
        protected GameObject CreateChild(string key)
        {
            var prefab = this.GetItemPrefab ();
            var name = string.Format("{0}-{1}", prefab != null ? prefab.name : "Item", key);
            var child = this.DequeuePool(name) ?? this.InstantiateChild();
            if (child.name != name)
            {
                child.name = name;
                if (this.binded)
                {
                    var childDataBinder = child.GetComponent<DataBinder> ();
                    if (childDataBinder != null)
                    {
                        childDataBinder.DataPath = key;
                    }
                }
            }

            if (this.OnChildEvent.Count > 0)
            {
                var eventSource = child.GetComponent<DataEventSource>() ?? child.AddComponent<DataEventSource>();
                // Adds every current child listener that a pooled child does not already have.
                foreach (var listener in this.OnChildEvent)
                {
                    if (!eventSource.OnEvent.Contains(listener))
                    {
                        eventSource.OnEvent.Add(listener);
                    }
                }
            }

            // Overwrites any existing entry for the key.
            this.children[key] = child;
            child.SetActive (true);

            return child;
        }

        /// <summary>
        /// Every key must be present in children, or the indexer throws KeyNotFoundException.
        /// </summary>
        protected void EnqueueIn(IEnumerable<string> keys)
        {
            foreach (var k in keys)
            {
                this.EnqueuePool(this.children[k]);
                this.children.Remove(k);
            }
        }

        /// <summary>
        /// Keys are collected first because children cannot change while its keys are enumerated.
        /// Each child key is checked against the whole key list by string equality.
        /// </summary>
        protected void EnqueueNotIn(IEnumerable<string> keys)
        {
            var removeKeys = new List<string> ();
            foreach (var binderKey in this.children.Keys)
            {
                bool shouldExists = false;
                foreach (var k in keys)
                {
                    if (k == binderKey)
                    {
                        shouldExists = true;
                        break;
                    }
                }

                if (!shouldExists)
                {
                    removeKeys.Add (binderKey);
                }
            }

            this.EnqueueIn (removeKeys);
        }

        protected void EnqueueAll()
        {
            foreach (var c in this.children.Values)
            {
                this.EnqueuePool(c);
            }
            this.children.Clear();
        }

        /// <summary>
        /// Prefers the pooled item with the given name, otherwise the most recently pooled one;
        /// returns null when the pool is empty.
        /// </summary>
        protected GameObject DequeuePool(string childName = null)
        {
            int index = -1;
            if (!string.IsNullOrEmpty (childName))
            {
                index = this.itemPool.FindIndex (c => c.name == childName);
            }

            if (index < 0)
            {
                index = this.itemPool.Count - 1;
            }

            if (index < 0)
            {
                return null;
            }

            var ret = this.itemPool [index];
            this.itemPool.RemoveAt (index);
            return ret;
        }

        /// <summary>
        /// Keeps the item for reuse; FlushPool deactivates it or destroys the surplus.
        /// </summary>
        protected void EnqueuePool(GameObject item)
        {
            if (!this.itemPool.Contains (item))
            {
                this.itemPool.Add (item);
            }
        }

        /// <summary>
        /// Destroys items from the end of the pool until at most ItemPoolSize remain, then
        /// deactivates the rest. For example, size 2 with 5 pooled destroys the last 3 added.
        /// </summary>
        protected void FlushPool ()
        {
            while (this.itemPool.Count > this.ItemPoolSize)
            {
                GameObject.Destroy (this.DequeuePool(null));
            }
            this.itemPool.ForEach (go => go.SetActive (false));
        }

        /// <summary>
        /// A null value leaves the map empty, so the next UpdateItems pools every child. Keyed
        /// lists need the member's type to find their keys, so a raw value with no DataMember is
        /// indexed by position.
        /// </summary>
        protected void UpdateItemData(DataMember dataMember, bool hasValue, object value)
        {
            this.items.Clear ();
            if (value != null)
            {
                if (value is System.Collections.IList)
                {
                    ListDataAccessor listAccessor = null;
                    if (dataMember != null)
                    {
                        listAccessor = DataAccessors.Get(dataMember.Type) as ListDataAccessor;
                    }

                    if (listAccessor != null && listAccessor.IsKeyedList)
                    {
                        foreach (var item in (value as System.Collections.IList))
                        {
                            if (this.Filter != null && !this.Filter (item))
                            {
                                continue;
                            }

                            // Dictionary.Add throws on a repeated key, so item keys must be unique
                            // within the list.
                            this.items.Add (listAccessor.GetKeyedListItemKey (item).ToString (), item);
                        }
                    }
                    else
                    {
                        var cnt = (value as System.Collections.IList).Count;
                        for (int i = 0; i < cnt; ++i)
                        {
                            var item = (value as System.Collections.IList) [i];
                            if (this.Filter != null && !this.Filter (item))
                            {
                                continue;
                            }
                            
                            this.items.Add (i.ToString (), item);
                        }
                    }
                }
                else if (value is System.Collections.IDictionary)
                {
                    foreach (var item in (value as System.Collections.IDictionary))
                    {
                        var pair = (System.Collections.DictionaryEntry)item;
                        if (this.Filter != null && !this.Filter (pair.Value))
                        {
                            continue;
                        }

                        this.items.Add (pair.Key.ToString (), pair.Value);
                    }
                }
                else
                {
                    // Any other non-null value becomes a single item under the key '.'.
                    this.items.Add(".", value);
                }
            }
        }

        /// <summary>
        /// Raw values are written into children directly by UpdateItem.
        /// </summary>
        internal override void OnDataChange(object value)
        {
            this.binded = false;
            this.UpdateItemData (null, true, value);
            this.UpdateItems ();
        }

        internal override void OnDataChange(DataMember dataMember, bool hasValue, object value)
        {
            this.binded = true;
            this.UpdateItemData (dataMember, hasValue, value);
            this.UpdateItems ();
        }

        /// <summary>
        /// Bound panels do nothing here, because each child's DataBinder follows the key set in
        /// CreateChild. Unbound panels write the value, position and key into the child's
        /// DataHolder and then call RenderItem.
        /// </summary>
        protected virtual void UpdateItem(int index, string key, GameObject child)
        {
            if (!this.binded)
            {
                var value = this.items[key];

                var dataHolder = child.GetComponent<DataHolder>();
                if (dataHolder != null)
                {
                    dataHolder.Data = value;
                    dataHolder.Index = index;
                    dataHolder.Key = key;
                }

                if (this.RenderItem != null)
                {
                    this.RenderItem (child, value);
                }
            }
        }

        protected virtual void OnEndDataChange()
        {}

        /// <summary>
        /// Order matters: stale children go to the pool before new ones are created so they can be
        /// reused, and the pool is flushed only after every key has a child. index counts only the
        /// items left after filtering.
        /// </summary>
        protected virtual void UpdateItems()
        {
            var collection = this.items.Keys;
            var index = 0;
            this.EnqueueNotIn (collection);
            
            foreach (string key in collection)
            {
                this.UpdateItem(index++, key, this.GetChild(key) ?? this.CreateChild(key));
            }
            
            this.FlushPool ();
            this.OnEndDataChange ();
        }

        /// <summary>
        /// Pools every transform child, including ones this panel did not create, then flushes the
        /// pool.
        /// </summary>
        public void EnqueueAllChildren ()
        {
            var count = transform.childCount;
            for (var i = 0; i < count; ++i)
            {
                this.EnqueuePool(transform.GetChild (i).gameObject);
            }
            this.children.Clear();
            FlushPool ();
        }

        /// <summary>
        /// Searches only active children and matches with Equals; a null value matches a holder
        /// whose Data is null.
        /// </summary>
        public DataHolder FindDataHolder (object value)
        {
            foreach (var child in this.children.Values)
            {
                var holder = child.GetComponent<DataHolder> ();
                if (holder != null)
                {
                    if (value == null)
                    {
                        if (holder.Data == null)
                        {
                            return holder;
                        }
                    }
                    else if(value.Equals(holder.Data))
                    {
                        return holder;
                    }
                }
            }
            return null;
        }

        public virtual void Redraw()
        {
            this.UpdateItems ();
        }

        /// <summary>
        /// Does nothing for bound panels; otherwise it renders each active child from its stored
        /// value.
        /// </summary>
        public void Redraw(RenderItemDelegate render)
        {
            if(this.binded)
            {
                return;
            }

            foreach (var item in this.children)
            {
                render(item.Value, this.items[item.Key]);
            }
        }
    }
}
