/*
 * Holds one server-sent change: a method, a data path, and a value whose JSON type is resolved per
 * entry.
 */
using System;
using Valvador.Http;
using Valvador.LitJson;
using UnityEngine;

namespace Valvador.Data {
public class DataSync {
	
	[JsonIgnore]
	public static Func<string, Type> ValueTypeDelegate;
	
	[JsonProperty("pth")]
	public string path;
	
	[JsonProperty("mtd")]
	public DataSyncMethods method;
	
	[JsonProperty("val")]
	[JsonDynamic("ValueType")]
	public object value;
	
	/// <summary>
	/// Uses the global delegate if set. Otherwise it returns the type at the path in DataSource,
	/// with the path first mapped through the in-flight request's URI and Tag. Null when neither
	/// applies.
	/// </summary>
	Type ValueType {
		get {
			if (ValueTypeDelegate != null) {
				return ValueTypeDelegate(path);
			} else if (DataSource.HasInstance) {
				var dataPath = path;
				var req = HttpRequest.CurrentRequest;
				if (req != null) {
					dataPath = DataSource.Instance.ToDataPath(req.Uri, req.Tag as string, path);
				}
				if (dataPath != null) {
					return DataSource.Instance.GetDataType(dataPath);
				}
			}
			return null;
		}
	}

}

}
