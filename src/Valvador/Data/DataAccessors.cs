/*
 * Hands out one shared accessor per type, choosing the kind from the type itself.
 */
using System;
using System.Collections;
using System.Collections.Generic;
namespace Valvador.Data {

public static class DataAccessors
{
    private static Dictionary<Type, DataAccessor> dataAccessors = new Dictionary<Type, DataAccessor>();
    internal static string ListInterfaceName = typeof(IList).FullName;
    internal static string DictionaryInterfaceName = typeof(IDictionary).FullName;
    public static DataAccessor Get(Type dataType)
    {
        DataAccessor accessor = null;
        if (!dataAccessors.TryGetValue(dataType, out accessor))
        {
            // Arrays and IList types are checked first, so a type implementing both IList and
            // IDictionary gets a list accessor. The choice is cached, so every later call for that
            // type returns the same instance.
            if (dataType.IsArray || dataType.GetInterface(ListInterfaceName) != null)
            {
                accessor = new ListDataAccessor(dataType);
            }
            else if (dataType.GetInterface(DictionaryInterfaceName) != null)
            {
                accessor = new DictionaryDataAccessor(dataType);
            }
            else
            {
                accessor = new DataAccessor(dataType);
            }
            dataAccessors[dataType] = accessor;
        }
        return accessor;
    }
}
}
