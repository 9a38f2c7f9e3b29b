using HRBall.DataModel;

namespace HRBall.Common
{
	/// <summary>
	/// The parameters every API call may carry; the boot sends the client's current time with them.
	/// </summary>
	public class ApiCommonParameters
	{
		public System.DateTime currentDatetime;
	}

	/// <summary>
	/// Asks the server for its setting with the client's current time, so that the server's reply opens the
	/// maintenance or update gate (HRBallUIManager.HandleHttpError) when one is due.
	/// </summary>
	public static class MaintenanceChecker
	{
		public static void UpdateCurrentTiming(ApiCommonParameters param)
		{
			var request = HttpApi.Call("GetSettingData", "currentDatetime", param.currentDatetime.ToString("o"));
			HRBallUIManager.Instance.StartCoroutine(HttpApi.Send<SettingData>(request, null, HRBallUIManager.HandleHttpError));
		}
	}
}
