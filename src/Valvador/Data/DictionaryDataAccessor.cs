/*
 * Makes a dictionary type addressable by key, taking the key and value types from the parameters
 * of its Add method.
 */
using System;
namespace Valvador.Data {
public class DictionaryDataAccessor : DataAccessor
{
    private Type keyType;
    private Type elementType;
    public DictionaryDataAccessor(Type type): base(type)
	{
        if (type.GetInterface(DataAccessors.DictionaryInterfaceName) != null)
        {
            var add = type.GetMethod("Add");
            var param = add.GetParameters();
            this.keyType = param[0].ParameterType;
            this.elementType = param[1].ParameterType;
        }
        else
        {
            throw new ArgumentException("Not dictionary data type : " + type.Name);
        }
    }
    /// <summary>
    /// A real member such as Count is tried first. Any other name becomes a key accessor, built
    /// anew on each call instead of cached.
    /// </summary>
    public override IDataMemberAccessor GetMemberAccessor(string memberName)
    {
        IDataMemberAccessor accessor = null;
        try
        {
            accessor = base.GetMemberAccessor(memberName);
        }
        catch (Exception)
        {
            accessor = new DictionaryElementAccessor(this.keyType, this.elementType, memberName);
        }
        return accessor;
    }
}
}
