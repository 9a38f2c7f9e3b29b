/*
 * Addresses one list element by a fixed position, treating objects that are not IList as empty.
 */
using System;
using System.Collections;
using System.Collections.Generic;
namespace Valvador.Data {

public class ListElementAccessor : IDataMemberAccessor
{
    private Type type;
    private int index;
    public ListElementAccessor(Type type, int index)
    {
        this.type = type;
        this.index = index;
    }
    public Type Type
    {
        get
        {
            return type;
        }
    }

    /// <summary>
    /// An index at or past Count reads as null and Exists reports false. For example, with 3
    /// elements, index 3 reads null.
    /// </summary>
    public object GetValue(object obj)
    {
        var list = obj as IList;
        if (list != null && list.Count > this.index)
        {
            return list[this.index];
        }
        return null;
    }

    /// <summary>
    /// Writing past the end is ignored rather than growing the list. Remove shifts later elements
    /// down one place.
    /// </summary>
    public void SetValue(object obj, object value)
    {
        var list = obj as IList;
        if (list != null && list.Count > this.index)
        {
            list[this.index] = value;
        }
    }
    public bool Remove(object obj)
    {
        var list = obj as IList;
        if (list != null && list.Count > this.index)
        {
            list.RemoveAt(this.index);
            return true;
        }
        return false;
    }
    public bool Exists(object obj)
    {
        var list = obj as IList;
        return list != null && list.Count > this.index;
    }
}
}
