/*
 * JSON-mapped error response with a code, a message, an ErrorAction, and start and end values
 * stored as longs under short keys.
 */
using Valvador.LitJson;


using UnityEngine;


using HRBall;
using HRBall.DataModel;

namespace HRBall.DataModel
{
	public class ErrorResult
	{
		[JsonProperty("cod")]
		public int code;

		[JsonProperty("msg")]
		public string message;

		[JsonProperty("eac")]
		public ErrorAction errorAction;

		[JsonProperty("sdt")]
		public long startDtm;

		[JsonProperty("edt")]
		public long endDtm;
	}
}
