/*
 * Resolves member names of one type to reflection accessors and caches each result, so repeated
 * lookups reuse the same accessor. GetMemberAccessor resolves one name on demand.
 * ForAllMemberAccessor first fills the cache with every public property and field and then visits
 * them all.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Valvador.Data {

public class DataAccessor {
    private bool all;
    public DataAccessor(Type type) {
        this.Type = type;
    }
    public Type Type { get; private set; }
    private Dictionary<string, IDataMemberAccessor> memberAccessors = new Dictionary<string, IDataMemberAccessor>();

    public virtual IDataMemberAccessor GetMemberAccessor(string memberName)
	{
        IDataMemberAccessor accessor = null;
        // A property wins over a field of the same name. An unknown name throws ArgumentException,
        // which the list and dictionary accessors catch to fall back to element access.
        if (!memberAccessors.TryGetValue(memberName, out accessor))
        {
            accessor = PropertyAccessor.Create(this.Type, memberName);
            if (accessor == null)
            {
                accessor = FieldAccessor.Create(this.Type, memberName);
            }
            if (accessor == null)
            {
                throw new ArgumentException(string.Format("Data member not found : {0}.{1}",this.Type.Name,  memberName));
            }
            memberAccessors[memberName] = accessor;
        }
        return accessor;
    }
    public virtual void ForAllMemberAccessor(Action<string, IDataMemberAccessor> action)
    {
        LoadAll();
        foreach( var p in memberAccessors )
        {
            action(p.Key, p.Value);
        }
    }
    /// <summary>
    /// Runs once per accessor. Entries already cached by GetMemberAccessor are kept, and properties
    /// are added before fields so they keep precedence.
    /// </summary>
    private void LoadAll()
    {
        if (!all)
        {
            all = true;
            foreach (var pi in this.Type.GetProperties())
            {
                if (!memberAccessors.ContainsKey(pi.Name))
                {
                    memberAccessors[pi.Name] = new PropertyAccessor(pi);
                }
            }
            foreach (var fi in this.Type.GetFields())
            {
                if (!memberAccessors.ContainsKey(fi.Name))
                {
                    memberAccessors[fi.Name] = new FieldAccessor(fi);
                }
            }
        }
    }
}
}
