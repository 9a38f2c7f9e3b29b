/*
 * Response bodies carrying sync entries, optionally with a typed result under "rst".
 */
using Valvador.LitJson;
using System.Collections.Generic;

namespace Valvador.Data {
public class DataSyncResponse {

	[JsonProperty("snc")]
	public List<DataSync> sync;
	
}

public class DataSyncResponse<T> : DataSyncResponse {

	[JsonProperty("rst")]
	public T result;

}

}
