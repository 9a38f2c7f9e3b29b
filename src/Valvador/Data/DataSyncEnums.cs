/*
 * Enumerates sync methods, post body encodings and REST naming rules.
 */
namespace Valvador.Data
{
	public enum DataSyncMethods
	{
		PUT,
		DELETE,
		EXPIRE
	}
	
	public enum PostContentTypes
	{
		UrlEncodedForm,
		Json
	}
	
	public enum RestNamingRules
	{
		None,
		LowerHyphen
	}
}
