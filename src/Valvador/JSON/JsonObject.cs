using System.Collections;

namespace Valvador.JSON
{
	/// <summary>
	/// A JSON object as a key table: a missing key gives null.
	/// </summary>
	public class JsonObject : Hashtable
	{
	}
}
