/*
 * Wraps one FieldInfo as a member accessor. Fields always exist and cannot be removed.
 */
using System;
using System.Reflection;

namespace Valvador.Data {

public class FieldAccessor : IDataMemberAccessor
{
    private FieldInfo fi;
    public FieldAccessor(FieldInfo fi)
    {
        this.fi = fi;
    }
    public Type Type
    {
        get
        {
            return fi.FieldType;
        }
    }

    public object GetValue(object obj)
    {
        return fi.GetValue(obj);
    }

    public void SetValue(object obj, object value)
    {
        fi.SetValue(obj, value);
    }
    public bool Remove(object obj) {
        throw new Exception("Field is not removable : " + fi.Name);
    }
    public bool Exists(object obj) {
        return true;
    }
    /// <summary>
    /// The plain lookup finds public instance and static fields. The second lookup adds
    /// FlattenHierarchy so that public static fields declared on a base class are found too.
    /// Returns null rather than throwing when neither lookup matches.
    /// </summary>
    public static FieldAccessor Create(Type type, string fieldName)
    {
        var fi = type.GetField(fieldName);
        if (fi == null)
        {
            fi = type.GetField(fieldName, BindingFlags.Static | BindingFlags.Public | BindingFlags.FlattenHierarchy);
        }
        return (fi == null) ? null : new FieldAccessor(fi);
    }
}
}
