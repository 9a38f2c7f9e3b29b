namespace Valvador.LitJson
{
	/// <summary>
	/// A value holder that WrapperFactory creates.
	/// </summary>
	public interface IJsonWrapper
	{
	}
}
