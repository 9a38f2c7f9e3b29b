/*
 * Parameterless delegate that returns an IJsonWrapper, used to produce wrappers on demand.
 */
namespace Valvador.LitJson
{
	public delegate IJsonWrapper WrapperFactory();
}
