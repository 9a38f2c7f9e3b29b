/*
 * Addresses a list item by its key rather than its position, comparing a fixed key against each
 * item's key property in a linear scan. Get, Remove and Exists act on the first match only. Set
 * replaces the first match or appends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
namespace Valvador.Data {

public class KeyedListElementAccessor : IDataMemberAccessor
{
    private PropertyAccessor keyAccessor;
    private Type type;
    private object key;
    public KeyedListElementAccessor(PropertyAccessor keyAccessor, Type valueType, string key)
    {
        this.type = valueType;
        this.keyAccessor = keyAccessor;
        // The key text is converted by the key property's type code. For example, "7" becomes the
        // int 7 when the key property is an int.
        this.key = Convert.ChangeType(key, Type.GetTypeCode(keyAccessor.Type));
    }
    public Type Type
    {
        get
        {
            return type;
        }
    }
    /// <summary>
    /// A null key matches only a null item key, so Equals is called only on a non-null key.
    /// </summary>
    bool EqualsKey(object k1, object k2) {
        return k1 != null ? k1.Equals(k2) : k2 == null;
    }
    public object GetValue(object obj)
    {
        var list = obj as IList;
        if (list != null)
        {
            foreach (var item in list)
            {
                if (EqualsKey(key, keyAccessor.GetValue(item)))
                {
                    return item;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Replaces in place without checking the new value's own key, and a list with no match grows
    /// by one. An object that is not IList is left unchanged.
    /// </summary>
    public void SetValue(object obj, object value)
    {
        var list = obj as IList;
        if (list != null)
        {
            for(int n=list.Count, i=0; i<n; i++ )
            {
                var item = list[i];
                if (EqualsKey(key, keyAccessor.GetValue(item)))
                {
                    list[i] = value;
                    return;
                }
            }
            list.Add(value);
        }
    }
    public bool Remove(object obj)
    {
        var list = obj as IList;
        if (list != null)
        {
            for (int n = list.Count, i = 0; i < n; i++)
            {
                var item = list[i];
                if (EqualsKey(key , keyAccessor.GetValue(item)))
                {
                    list.RemoveAt(i);
                    return true;
                }
            }
        }
        return false;
    }
    public bool Exists(object obj)
    {
        var list = obj as IList;
        if (list != null)
        {
            foreach (var item in list)
            {
                if (EqualsKey(key , keyAccessor.GetValue(item)))
                {
                    return true;
                }
            }
        }
        return false;
    }
}
}
