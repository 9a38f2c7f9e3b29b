/*
 * Keeps a tree of nodes. Each node reads and writes one value through an accessor applied to its
 * parent's current value, so a value is re-read from the root down each time instead of being
 * stored. GetMember resolves slash-separated paths and creates child nodes on demand. The
 * path-based TryGetValue, SetValue, DeleteValue and GetType overloads walk the existing nodes as
 * far as they go, then resolve the rest through type accessors without creating nodes. Writes mark
 * a node and the DataSource singleton dirty. Refresh later compares each node's value with the one
 * it last saw and notifies subscribers in priority order. HTTP calls go to the nearest enclosing
 * DataModel value, or to DataSource by path.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using Valvador.Http;

namespace Valvador.Data
{

    public class DataMember
    {
        /// <summary>
        /// Pairs a callback with its priority; Subscribe keeps the list sorted with higher
        /// priorities first, so Refresh calls them in that order.
        /// </summary>
        private class Subscriber
        {
            internal DataMemberDelegate callback;
            internal int priority;
        } 

        /// <summary>
        /// Created on the first Subscribe; null and empty both count as having no subscriber.
        /// </summary>
        private List<Subscriber> subscribers;

        /// <summary>
        /// For a root, a ValueAccessor that holds the value itself and is read with a null parent.
        /// For a child, the accessor its parent's type gives for the member name, read and written
        /// against the parent's value.
        /// </summary>
        private IDataMemberAccessor valueAccessor;
        /// <summary>
        /// Child nodes keyed by member name, created lazily by GetMember.
        /// </summary>
        private Dictionary<string, DataMember> members;

        /// <summary>
        /// Value seen at the last Refresh, compared with the current one to decide whether
        /// subscribers are notified.
        /// </summary>
        private object lastValue;
        /// <summary>
        /// Backing field of IsDirty; the public Refresh sets it directly, so that call does not
        /// also raise the DataSource flag.
        /// </summary>
        private bool dirty;

        /// <summary>
        /// Root node with an empty name and path, so child paths begin with a slash; for example,
        /// member 'a' gets the path '/a'.
        /// </summary>
        internal DataMember (Type type, object value)
            : this (string.Empty, string.Empty, type, value)
        {
        }

        
        /// <summary>
        /// lastValue is read only after Parent and Type are set, because Value goes through
        /// TryGetValue, which checks Parent.
        /// </summary>
        internal DataMember(string name, string path, Type type, object value)
        {
            valueAccessor = new ValueAccessor(type, value);

            this.Name = name;
            this.Path = path;
            this.Parent = null;
            this.Type = type;
            this.lastValue = this.Value;
        }

        /// <summary>
        /// The accessor comes from the parent's type. If this lookup throws, GetMember catches it
        /// and returns null. Paths chain, so parent '/a' with name 'b' gives '/a/b'.
        /// </summary>
        internal DataMember(string name, DataMember parent)
        {
            valueAccessor = DataAccessors.Get(parent.Type).GetMemberAccessor (name);

            this.Name = name;
            this.Path = string.Format("{0}/{1}", parent.Path, name);
            this.Parent = parent;
            this.Type = valueAccessor.Type;
            this.lastValue = this.Value;
        }

        /// <summary>
        /// Set true by GetMember on creation and recomputed by RemoveUnusedMembers; a parent drops
        /// a child whose Live is false during its pass.
        /// </summary>
        public bool Live {
            get;
            internal set;
        }

        public string Name {
            get;
            private set;
        }

        public Type Type {
            get;
            private set;
        }

        public string Path {
            get;
            private set;
        }

        public DataMember Parent {
            get;
            private set;
        }

        /// <summary>
        /// True when the node has no parent, so Removable is false for the root node and
        /// true-or-false only by subscribers and members for a child one.
        /// </summary>
        public bool IsRoot {
            get {
                return this.Parent == null;
            }
        }

        internal virtual bool Removable {
            get {
                return !this.IsRoot && !this.HasSubscriber && !this.HasMember;
            }
        }

        internal bool HasSubscriber {
            get {
                return this.subscribers != null && this.subscribers.Count > 0;
            }
        }

        internal bool HasMember {
            get {
                return this.members != null && this.members.Count > 0;
            }
        }

        /// <summary>
        /// Getting returns null both for a null value and for one that cannot be reached;
        /// TryGetValue tells the two apart. Setting writes through the accessor into the parent's
        /// current value (null for a root) and marks this node dirty, and subscribers hear of it
        /// only at the next Refresh.
        /// </summary>
        public object Value {
            get {
                object value;
                this.TryGetValue(out value);
                return value;
            }
            set {
                var parentValue = this.Parent != null ? this.Parent.Value : null;
                this.valueAccessor.SetValue(parentValue, value);
                this.IsDirty = true;
            }
        }

        /// <summary>
        /// Setting true also raises the DataSource flag; setting false leaves that flag alone.
        /// </summary>
        public bool IsDirty {
            get {
                return this.dirty;
            }
            private set {
                this.dirty = value;
                if (value) {
                    SingletonMonoBehaviour<DataSource>.Instance.IsDirty = true;
                }
            }
        }

        /// <summary>
        /// Resolves one path segment per level; for example, 'a/b/c' looks up 'a' here, then calls
        /// GetMember('b/c') on it. With create false, a missing segment returns null, or with
        /// nearest true the deepest existing node, which the path-based accessors rely on. An empty
        /// path returns this node, and a child that cannot be created yields null instead of an
        /// exception.
        /// </summary>
        public DataMember GetMember(string relativePath, bool create = true, bool nearest = false)
        {
            if (string.IsNullOrEmpty(relativePath))
            {
                return this;
            }

            // Only the first slash splits. A trailing slash leaves an empty rest, so 'a/' resolves
            // to child 'a'.
            int split = relativePath.IndexOf('/');
            string memberName;
            DataMember retval = null;

            if (split < 0)
            {
                memberName = relativePath;
                relativePath = null;
            }
            else
            {
                memberName = relativePath.Substring(0, split);
                relativePath = relativePath.Substring(split + 1);
            }

            if (this.members == null || !this.members.TryGetValue(memberName, out retval))
            {
                if (!create)
                {
                    return nearest ? this : null;
                }

                if (this.members == null)
                {
                    this.members = new Dictionary<string, DataMember>();
                }

                try
                {
                    retval = this.CreateMember (memberName);
                    SingletonMonoBehaviour<DataSource>.Instance.IsMemberChanged = true;
                }
                catch (Exception)
                {
                    return null;
                }

                // mark new member as live so it won't be removed while it's added
                retval.Live = true;
                this.members.Add (memberName, retval);
            }

            // recursive to next level member
            return string.IsNullOrEmpty(relativePath) ? retval : retval.GetMember(relativePath, create, nearest);
        }

        /// <summary>
        /// Walks a path below this node without creating nodes. It returns the accessor of the last
        /// segment and, in parentValue, the value that accessor applies to; for 'x/y' that is the
        /// value of x, with the accessor of y. Once any value on the way is null it stays null, so
        /// the returned parentValue is null, which callers treat as unreachable.
        /// </summary>
        private IDataMemberAccessor GetMemberAccessor(string relativePath, out object parentValue)
        {
            IDataMemberAccessor accessor = null;
            Type parentType = this.Type;
            var currentValue = this.Value;

            parentValue = null;

            foreach (var memberName in relativePath.Split('/'))
            {
                accessor = DataAccessors.Get(parentType).GetMemberAccessor (memberName);
                parentType = accessor.Type;
                parentValue = currentValue;
                if (parentValue != null)
                {
                    currentValue = accessor.GetValue(parentValue);
                }
            }

            return accessor;
        }
        
        /// <summary>
        /// A root always returns true. A child returns false when its parent's value is null.
        /// Otherwise it returns true when the value is non-null or the accessor reports that the
        /// member exists, so a member present with a null value still counts.
        /// </summary>
        public bool TryGetValue(out object value)
        {
            if (this.Parent == null)
            {
                value = this.valueAccessor.GetValue(null);
                return true;
            }

            var parentValue = this.Parent.Value;

            if (parentValue == null)
            {
                value = null;
                return false;
            }

            value = this.valueAccessor.GetValue(parentValue);

            return value != null || this.valueAccessor.Exists(parentValue);
        }

        /// <summary>
        /// Starts from the deepest existing node, then resolves any remaining segments through
        /// GetMemberAccessor. An exception while resolving those segments becomes a false result
        /// instead of propagating.
        /// </summary>
        public bool TryGetValue(string relativePath, out object value)
        {
            if (!string.IsNullOrEmpty(relativePath))
            {
                var m = this.GetMember(relativePath, false, true);

                if (this != m)
                {
                    // Strips the part already matched by nodes plus its slash. For example, this
                    // '/a', m '/a/b/c' and relativePath 'b/c/d' give Substring(6-2-1=3) = '/d',
                    // trimmed to 'd'.
                    relativePath = relativePath.Substring(m.Path.Length - this.Path.Length - 1).TrimStart('/');
                }

                if (string.IsNullOrEmpty(relativePath))
                {
                    return m.TryGetValue(out value);
                }
                else
                {
                    try
                    {
                        object parentValue = null;
                        var accessor = m.GetMemberAccessor (relativePath, out parentValue);
                        if (parentValue == null)
                        {
                            value = null;
                            return false;
                        }

                        value = accessor.GetValue(parentValue);
                        return value != null || accessor.Exists(parentValue);
                    }
                    catch (Exception)
                    {
                        value = null;
                        return false;
                    }
                }
            }
            else
            {
                return this.TryGetValue(out value);
            }
        }

        /// <summary>
        /// When nothing is found, value is default(T). A found value that cannot be cast to T makes
        /// the cast throw.
        /// </summary>
        public bool TryGetValue<T>(out T value)
        {
            object o;
            var retval = this.TryGetValue(out o);
            if (retval)
            {
                value = (T)o;
            }
            else
            {
                value = default(T);
            }
            return retval;
        }

        public bool TryGetValue<T>(string relativePath, out T value)
        {
            object o;
            var retval = this.TryGetValue(relativePath, out o);
            if (retval)
            {
                value = (T)o;
            }
            else
            {
                value = default(T);
            }
            return retval;
        }

        /// <summary>
        /// Unlike the getters, an unreachable parent value throws here, and exceptions from
        /// resolving segments are not caught. For a target below the existing nodes, the dirty mark
        /// goes on this node, because no node exists for the target. Returns true whenever it does
        /// not throw.
        /// </summary>
        public bool SetValue(string relativePath, object value)
        {
            if (!string.IsNullOrEmpty(relativePath))
            {
                var m = this.GetMember(relativePath, false, true);

                if (this != m)
                {
                    relativePath = relativePath.Substring(m.Path.Length - this.Path.Length - 1).TrimStart('/');
                }

                if (string.IsNullOrEmpty(relativePath))
                {
                    m.Value = value;
                    return true;
                }
                else
                {
                    object parentValue = null;
                    var accessor = m.GetMemberAccessor (relativePath, out parentValue);
                    if (parentValue == null)
                    {
                        throw new System.Exception("parent is null");
                    }
                    this.IsDirty = true;
                    accessor.SetValue(parentValue, value);
                    return true;
                }
            }
            else
            {
                this.Value = value;
                return true;
            }
        }

        /// <summary>
        /// An unreachable parent value counts as already deleted and returns true; otherwise the
        /// result is what the accessor's Remove reports.
        /// </summary>
        public bool DeleteValue(string relativePath)
        {
            if (!string.IsNullOrEmpty(relativePath))
            {
                var m = this.GetMember(relativePath, false, true);

                if (this != m)
                {
                    relativePath = relativePath.Substring(m.Path.Length - this.Path.Length - 1).TrimStart('/');
                }

                if (string.IsNullOrEmpty(relativePath))
                {
                    return m.DeleteValue();
                }
                else
                {
                    object parentValue = null;
                    var accessor = m.GetMemberAccessor (relativePath, out parentValue);

                    if (parentValue == null)
                    {
                        return true;
                    }

                    this.IsDirty = true;
                    return accessor.Remove(parentValue);
                }
            }
            else
            {
                return this.DeleteValue();
            }
        }

        /// <summary>
        /// Works from declared member types only, so it answers even when values along the path are
        /// null.
        /// </summary>
        public Type GetType(string relativePath)
        {
            if (!string.IsNullOrEmpty(relativePath))
            {
                var m = this.GetMember(relativePath, false, true);

                if (this != m)
                {
                    relativePath = relativePath.Substring(m.Path.Length - this.Path.Length - 1).TrimStart('/');
                }

                if (string.IsNullOrEmpty(relativePath))
                {
                    return m.Type;
                }
                else
                {
                    IDataMemberAccessor accessor = null;
                    var parentType = m.Type;
                    foreach (var memberName in relativePath.Split('/'))
                    {
                        accessor = DataAccessors.Get(parentType).GetMemberAccessor (memberName);
                        parentType = accessor.Type;
                    }
                    return parentType;
                }
            }
            else
            {
                return this.Type;
            }
        }

        /// <summary>
        /// Removes this member from the parent's value (null for a root). On success it marks this
        /// node and its parent dirty, so both are compared at the next Refresh.
        /// </summary>
        public bool DeleteValue()
        {
            var retval = this.valueAccessor.Remove(this.Parent != null ? this.Parent.Value : null);

            if (retval)
            {
                this.IsDirty = true;
                if (this.Parent != null)
                {
                    this.Parent.IsDirty = true;
                }
            }

            return retval;
        }

        /// <summary>
        /// Subscribing the same delegate again only updates its priority; the default is 1. The
        /// list is re-sorted with higher priorities first on every call. List.Sort is not stable,
        /// so equal priorities have no guaranteed order.
        /// </summary>
        public void Subscribe(DataMemberDelegate callback, int priority = 1)
        {
            Subscriber subscriber = null;

            if (this.subscribers == null)
            {
                this.subscribers = new List<Subscriber>();
            }
            else
            {
                subscriber = this.subscribers.Find (o => o.callback == callback);
                if (subscriber != null)
                {
                    subscriber.priority = priority;
                }
            }

            if (subscriber == null)
            {
                this.subscribers.Add (new Subscriber{ callback = callback, priority = priority });
            }

            this.subscribers.Sort ((o1, o2) => o2.priority.CompareTo(o1.priority));
        }

        /// <summary>
        /// Removes every entry equal to the delegate; nothing changes if it was never subscribed.
        /// </summary>
        public void Unsubscribe(DataMemberDelegate callback)
        {
            if (this.subscribers != null)
            {
                this.subscribers.RemoveAll (o => o.callback == callback);

                // Only flags the source so unused members can be pruned later; nothing is removed
                // here, and no source is made for it once the source is gone.
                if (this.Removable && SingletonMonoBehaviour<DataSource>.HasInstance)
                {
                    SingletonMonoBehaviour<DataSource>.Instance.IsMemberChanged = true;
                }
            }
        }

        /// <summary>
        /// Depth-first, adding this node before its descendants into the list the caller supplies.
        /// </summary>
        public void CollectSubscribedMembers(DataMemberDelegate callback, List<DataMember> list)
        {
            if (this.subscribers != null && this.subscribers.Find (o => o.callback == callback) != null)
            {
                list.Add (this);
            }

            if (this.members != null)
            {
                foreach (var member in this.members.Values)
                {
                    member.CollectSubscribedMembers (callback, list);
                }
            }
        }

        /// <summary>
        /// Runs post-order: each child prunes its own subtree first and recomputes its Live flag,
        /// so a child whose subtree became empty is dropped in the same pass. Afterwards a node
        /// stays Live only while it is the root or has subscribers or children.
        /// </summary>
        public void RemoveUnusedMembers()
        {
            if (this.members != null)
            {
                // Keys are collected first because a Dictionary cannot be modified while its
                // values are being enumerated.
                List<string> deadKeys = new List<string>();

                foreach (var member in this.members.Values)
                {
                    member.RemoveUnusedMembers ();
                    if(!member.Live){
                        if (deadKeys == null)
                        {
                            deadKeys = new List<string>();
                        }
                        deadKeys.Add(member.Name);
                    }
                }

                if (deadKeys != null)
                {
                    deadKeys.ForEach (m => { members.Remove (m); });
                }
            }

            this.Live = !this.Removable;
        }

        /// <summary>
        /// Forces a notification for non-primitive types even when the value is unchanged.
        /// Primitive and string values are still compared with lastValue, so an unchanged number
        /// stays silent. Descendants use their own dirty flags.
        /// </summary>
        public void Refresh()
        {
            object value;
            var hasValue = this.TryGetValue(out value);
            this.dirty = true;
            this.Refresh(hasValue, value);
        }

        /// <summary>
        /// Climbs from this node toward the root and stops at the first node whose declared type
        /// derives from DataModel and whose value is non-null. subPath collects the names below
        /// that node: a model at '/a' and this node at '/a/b/c' give 'b/c', and subPath is null
        /// when this node is the model itself. Returns false with model null if no such node
        /// exists.
        /// </summary>
        private bool FindRestDataModel(out DataModel model, out string subPath)
        {
            var pathRoot = this;
            subPath = null;
            while (pathRoot != null)
            {
                if(pathRoot.Type.IsSubclassOf(typeof(DataModel)))
                {
                    var dataModel = pathRoot.Value as DataModel;
                    if (dataModel != null)
                    {
                        model = dataModel;
                        return true;
                    }
                }

                if (subPath == null)
                {
                    subPath = pathRoot.Name;
                }
                else
                {
                    subPath = string.Format("{0}/{1}", pathRoot.Name, subPath);
                }
                pathRoot = pathRoot.Parent;
            }
            model = null;
            return false;
        }

        /// <summary>
        /// Same routing for all four HTTP methods: to the model with the path relative to it, or to
        /// DataSource with this node's full path when no model is found.
        /// </summary>
        public HttpRequest HttpPut (object value)
        {
            DataModel model;
            string subPath;
            if (this.FindRestDataModel(out model, out subPath))
            {
                return subPath != null ? model.HttpPut (subPath, value) : model.HttpPut (value);
            }
            else
            {
                return SingletonMonoBehaviour<DataSource>.Instance.HttpPut (this.Path, value);
            }
        }
        
        public HttpRequest HttpPost (string method, params object[] parameters)
        {
            DataModel model;
            string subPath;
            if (this.FindRestDataModel(out model, out subPath))
            {
                return subPath != null ? model.HttpPost (subPath, method, parameters) : model.HttpPost (method, parameters);
            }
            else
            {
                return SingletonMonoBehaviour<DataSource>.Instance.HttpPost (this.Path, method, parameters);
            }
        }
        
        public HttpRequest HttpPost<T> (string method, params object[] parameters) where T : DataSyncResponse
        {
            DataModel model;
            string subPath;
            if (this.FindRestDataModel(out model, out subPath))
            {
                return subPath != null ? model.HttpPost<T> (subPath, method, parameters) : model.HttpPost<T> (method, parameters);
            }
            else
            {
                return SingletonMonoBehaviour<DataSource>.Instance.HttpPost<T> (this.Path, method, parameters);
            }
        }

        public HttpRequest HttpDelete()
        {
            DataModel model;
            string subPath;
            if (this.FindRestDataModel(out model, out subPath))
            {
                return subPath != null ? model.HttpDelete (subPath) : model.HttpDelete ();
            }
            else
            {
                return SingletonMonoBehaviour<DataSource>.Instance.HttpDelete (this.Path);
            }
        }

        internal void CallDelegate(DataMemberDelegate callback)
        {
            object value;
            var hasValue = this.TryGetValue(out value);
            callback (this, hasValue, value);
        }

        /// <summary>
        /// For primitives and strings, a change means inequality with lastValue, whatever the dirty
        /// flag says. For other types, a dirty flag or a different reference counts as a change, so
        /// edits made inside the same object without a write through this tree are not detected.
        /// </summary>
        private void Refresh(bool hasValue, object value)
        {
            var dirty = this.IsDirty;
            var lastValue = this.lastValue;

            if (this.Type.IsPrimitive || this.Type == typeof(string))
            {
                if (lastValue == null)
                {
                    dirty = (value != null);
                }
                else
                {
                    dirty = !lastValue.Equals(value);
                }
            }
            else if (!dirty && lastValue != value)
            {
                dirty = true;
            }

            // Cleared before children and callbacks run, so a callback that writes a value leaves
            // the node dirty for the next Refresh.
            this.IsDirty = false;
            this.lastValue = value;

            if (this.members != null)
            {
                foreach (var member in this.members.Values)
                {
                    // Children get values read from the value just computed instead of re-reading
                    // through Value, so the tree is walked once. A null value makes every child
                    // report no value.
                    if (value == null)
                    {
                        member.Refresh(false, null);
                    }
                    else
                    {
                        var memberValue = member.valueAccessor.GetValue(value);
                        var memberHasValue = true;
                        if (memberValue == null)
                        {
                            memberHasValue = member.valueAccessor.Exists(value);
                        }
                        member.Refresh(memberHasValue, memberValue);
                    }
                }
            }

            // Callbacks run after all descendants have been refreshed. An exception in one
            // callback is logged and does not stop the others.
            if (dirty && this.subscribers != null)
            {
                this.subscribers.ForEach(o => 
                    { 
                        try
                        {
                            o.callback (this, hasValue, value);
                        }
                        catch (Exception ex)
                        {
                            Debug.LogException (ex);
                        }
                    }
                );
            }
        }

        /// <summary>
        /// Virtual so subclasses can create other node types; an exception here makes GetMember
        /// return null.
        /// </summary>
        protected virtual DataMember CreateMember(string memberName)
        {
            return new DataMember (memberName, this);
        }
    }
}
