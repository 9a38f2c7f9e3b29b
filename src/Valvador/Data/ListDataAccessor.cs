/*
 * Gives lists and arrays member access, either by numeric index or, when the element type
 * implements IKeyedItem<>, by item key.
 */
using System;

namespace Valvador.Data {
public class ListDataAccessor : DataAccessor
{
    private Type elementType;
    private PropertyAccessor keyAccessor;
    public ListDataAccessor(Type type): base(type)
	{
        if (type.IsArray)
        {
            this.elementType = type.GetElementType();
        }
        else if (type.GetInterface(DataAccessors.ListInterfaceName) != null)
        {
            var add = type.GetMethod("Add");
            this.elementType = add.GetParameters()[0].ParameterType;
        }
        else
        {
            throw new ArgumentException("Not list data type : " + type.Name);
        }
        // The interface is looked up by the generic definition's name, and its ItemKey property
        // becomes the key accessor.
        var ki = this.elementType.GetInterface(typeof(IKeyedItem<>).Name);
        if (ki != null)
        {
            this.keyAccessor = new PropertyAccessor(ki.GetProperty("ItemKey"));
        }
    }
    public bool IsKeyedList
    {
        get
        {
            return this.keyAccessor != null;
        }
    }
    /// <summary>
    /// On a plain list, "2" means index 2 and other names go to real members. On a keyed list, real
    /// members win and every other name, numbers included, is treated as a key. Element accessors
    /// are built fresh on each call.
    /// </summary>
    public override IDataMemberAccessor GetMemberAccessor(string memberName)
    {
        if (!this.IsKeyedList)
        {
            int index = 0;
            if (Int32.TryParse(memberName, out index))
            {
                return new ListElementAccessor(this.elementType, index);
            }
            else
            {
                return base.GetMemberAccessor(memberName);
            }
        }
        else
        {
            IDataMemberAccessor accessor = null;
            try
            {
                accessor = base.GetMemberAccessor(memberName);
            }
            catch (Exception)
            {
                accessor = new KeyedListElementAccessor(this.keyAccessor, this.elementType, memberName);
            }
            return accessor;
        }
    }

    /// <summary>
    /// Valid only on a keyed list, because keyAccessor is null otherwise.
    /// </summary>
    public object GetKeyedListItemKey(object item)
    {
        return this.keyAccessor.GetValue(item);
    }
}
}
