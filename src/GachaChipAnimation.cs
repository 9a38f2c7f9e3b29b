/*
 * Plays one fixed SoundManager key per method; nothing here calls them, and Unity can call private
 * parameterless MonoBehaviour methods by name, for example from animation events.
 */
using UnityEngine;
using Valvador;

public class GachaChipAnimation : MonoBehaviour {

	void PlaySound01() {
		SoundManager.Instance.PlaySoundByKey ("GACHA_CHIP_01");
	}

	void PlaySound02() {
		SoundManager.Instance.PlaySoundByKey ("GACHA_METALBOX_01");
	}

	void PlaySound03() {
		SoundManager.Instance.PlaySoundByKey ("GACHA_CHIP_02");
	}

	void PlaySound04() {
		SoundManager.Instance.PlaySoundByKey ("GACHA_METALBOX_02");
	}

	void PlaySound05() {
		SoundManager.Instance.PlaySoundByKey ("GACHA_CHIP_LIGHTUP");
	}
}
