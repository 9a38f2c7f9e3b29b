/*
 * Holds a login type and two empty-initialized string fields.
 */
using Valvador.LitJson;
using Valvador.Http;

namespace HRBall.Common
{
	public class DevLogin
	{
		private int loginType;
		private string NPSN = string.Empty;
		private string NPToken = string.Empty;

	}
}
