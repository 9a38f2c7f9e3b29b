using System;
using System.Collections;
using Valvador.Http;

namespace HRBall.Common
{
	/// <summary>
	/// The account-link steps of UserInfoPopup: the sign-in provider change, then the login with it, each
	/// through HttpApi. resultCode 0 is success, 1 a failed request; a failure also goes to
	/// CommonData.httpErrorFlag.
	/// </summary>
	public static class ComCharaInitializingManager
	{
		public enum ErrorCode
		{
			NONE,
			HTTP_ERROR
		}

		public class Response
		{
			public int resultCode;
			public ErrorCode errorCode;
		}

		public static IEnumerator AuthProviderChange(Action<Response> onResponse)
		{
			return Send(HttpApi.Call("AuthProviderChange"), onResponse);
		}

		public static IEnumerator Login(Action<Response> onResponse)
		{
			return Send(HttpApi.Call("RequestLogin"), onResponse);
		}

		static IEnumerator Send(HttpRequest request, Action<Response> onResponse)
		{
			using (request)
			{
				yield return request.Send();
				if (request.IsSuccess)
				{
					onResponse(new Response());
				}
				else
				{
					CommonData.httpErrorFlag.Raise(request.StatusCode);
					onResponse(new Response { resultCode = 1, errorCode = ErrorCode.HTTP_ERROR });
				}
			}
		}
	}
}
