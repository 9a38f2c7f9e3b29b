using System.Collections;

namespace HRBall.Popup
{
	public partial class AchievementRewardPopup
	{
		/// <summary>
		/// Sets the platform game service's achievement to the given steps through the sign-in SDK and
		/// waits for its answer.
		/// </summary>
		private IEnumerator SetConnectPlatformAchievement(string platformAchievementId, int steps)
		{
			NPListener listener = ToyManager.Instance.ToySetStepsAchievement(platformAchievementId, steps);
			while (!listener.IsDone)
			{
				yield return null;
			}
		}
	}
}
