using UnityEngine;

namespace HRBall.Common
{
	/// <summary>
	/// Sound switches kept on this device: the game's own (SoundManager's) and the copies the end of
	/// the tutorial goes back to.
	/// </summary>
	public static class DeviceLocalSetting
	{
		public static bool bgmOn {
			get { return SoundManager.Instance.soundBGMState; }
			set { SoundManager.Instance.soundBGMState = value; }
		}

		public static bool sfxOn {
			get { return SoundManager.Instance.soundSFXState; }
			set { SoundManager.Instance.soundSFXState = value; }
		}

		public static bool endingTutoBgmOn {
			get { return PlayerPrefs.GetInt("EndingTutoBgmOn", 1) == 1; }
			set { PlayerPrefs.SetInt("EndingTutoBgmOn", value ? 1 : 0); }
		}

		public static bool endingTutoSfxOn {
			get { return PlayerPrefs.GetInt("EndingTutoSfxOn", 1) == 1; }
			set { PlayerPrefs.SetInt("EndingTutoSfxOn", value ? 1 : 0); }
		}
	}
}
