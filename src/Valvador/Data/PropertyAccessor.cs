/*
 * Wraps one property as a member accessor, invoking its public getter and setter through
 * reflection.
 */
using System;
using System.Reflection;

namespace Valvador.Data {
public class PropertyAccessor : IDataMemberAccessor
{
    private PropertyInfo pi;
    private MethodInfo get;
    private MethodInfo set;
    internal PropertyAccessor(PropertyInfo pi)
    {
        this.pi = pi;
        // Only public accessor methods are returned here, so a property with a private setter
        // reads normally but SetValue throws.
        this.get = pi.GetGetMethod();
        this.set = pi.GetSetMethod();
    }
    public Type Type
    {
        get
        {
            return pi.PropertyType;
        }
    }

    public object GetValue(object obj)
    {
        if (this.get == null) throw new Exception("Property is not gettable : " + pi.Name);
        return this.get.Invoke(obj, null);
    }

    public void SetValue(object obj, object value)
    {
        if (this.set == null) throw new Exception("Property is not settable : " + pi.Name);
        this.set.Invoke(obj, new object[] { value });
    }
    public bool Remove(object obj)
    {
        throw new Exception("Property is not removable : " + pi.Name);
    }
    public bool Exists(object obj)
    {
        return true;
    }
    /// <summary>
    /// Uses the same two-step lookup as fields: the plain call, then public statics with
    /// FlattenHierarchy to reach base-class statics. Returns null when neither finds the property.
    /// </summary>
    public static PropertyAccessor Create(Type type, string propertyName)
    {
        var pi = type.GetProperty(propertyName);
        if (pi == null)
        {
            pi = type.GetProperty(propertyName, BindingFlags.Static | BindingFlags.Public | BindingFlags.FlattenHierarchy);
        }
        return (pi == null) ? null : new PropertyAccessor(pi);
    }
}
}
