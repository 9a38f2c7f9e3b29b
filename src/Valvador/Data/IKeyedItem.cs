/*
 * Generic contract for an item that exposes a read-only key of type T.
 */
namespace Valvador.Data
{
	public interface IKeyedItem<T>
	{
		T ItemKey { get; }
	}
}
