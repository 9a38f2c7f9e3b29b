/*
 * Reads, writes, removes and tests one dictionary entry whose key is fixed when the accessor is
 * built.
 */
using System;
using System.Collections;
using System.Collections.Generic;
namespace Valvador.Data {

public class DictionaryElementAccessor : IDataMemberAccessor
{
    private Type type;
    private object key;
    public DictionaryElementAccessor(Type keyType, Type valueType, string key)
    {
        this.type = valueType;
        // The key arrives as text and is converted by the key type's type code. For example, "3"
        // becomes the int 3 for an int-keyed dictionary.
        this.key = Convert.ChangeType(key, Type.GetTypeCode(keyType));
    }
    public Type Type
    {
        get
        {
            return type;
        }
    }

    /// <summary>
    /// Objects that are not IDictionary behave as an empty dictionary, and missing entries read as
    /// null.
    /// </summary>
    public object GetValue(object obj)
    {
        var dict = obj as IDictionary;
        if (dict != null && dict.Contains(this.key))
        {
            return dict[this.key];
        }
        return null;
    }

    /// <summary>
    /// Indexer assignment adds a missing key or overwrites an existing one.
    /// </summary>
    public void SetValue(object obj, object value)
    {
        var dict = obj as IDictionary;
        if (dict != null )
        {
            dict[this.key] = value;
        }
    }
    public bool Remove(object obj)
    {
        var dict = obj as IDictionary;
        if (dict != null && dict.Contains(this.key))
        {
            dict.Remove(this.key);
            return true;
        }
        return false;
    }
    public bool Exists(object obj)
    {
        var dict = obj as IDictionary;
        return dict != null && dict.Contains(this.key);
    }
}
}
