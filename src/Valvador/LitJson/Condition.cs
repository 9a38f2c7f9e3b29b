/*
 * Lists five internal conditions, named for array, object, property and value positions.
 */
namespace Valvador.LitJson
{
	internal enum Condition
	{
		InArray,
		InObject,
		NotAProperty,
		Property,
		Value
	}
}
