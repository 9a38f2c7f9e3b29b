/*
 * JSON-mapped table under key "tbl" that maps each evaluation stat to a list of integer points.
 */
using System.Collections.Generic;

using Valvador.LitJson;

namespace HRBall.DataModel
{
	public class EvaluationPointTable
	{
		#region service field
		
		[JsonProperty("tbl")]
		public Dictionary<EvaluationPlayerStats, List<int>> table; // default.[평가].[점수]
		#endregion
	}
}
