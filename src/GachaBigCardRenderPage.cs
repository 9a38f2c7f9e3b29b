/*
 * Plays a big-card reveal for one player and then shows that player in a read-only
 * PlayerBigCardPopup. Init must run first: it turns off every effect, parks the page 1000 units to
 * the right, stores the player, picks a random effect variant and puts the player's card texture
 * on that variant's mesh for the player's grade. Show moves the page to the origin and starts the
 * chosen effect and its sound. A coroutine then waits, calls onFinishAnimation and opens the
 * popup. Closing the popup moves the page back out of view and calls onClose, and
 * SkipBigCardAnimation goes straight to the popup.
 */
using HRBall.DataModel;
using Valvador;
using Valvador.Http;
using Valvador.NGUI;
using Valvador.UI;
using System;
using System.Collections;
using UnityEngine;
using HRBall.Popup;
using HRBall;


public class GachaBigCardRenderPage : MonoBehaviour
{
	/// <summary>
	/// Called after the reveal delay, just before the popup opens; the skip path does not call it.
	/// </summary>
	private Action onFinishAnimation;
	private Action onClose;

	private Player renderPlayer;

	private int effectType;

	private bool isOnceGacha = false;

	public void Init (Player player)
	{
		onClose = null;
		isOnceGacha = isOnceGacha;
		ResetEffect ();
		// x = 1000 keeps the active page out of view until Show moves it to the origin.
		transform.localPosition = new Vector3(1000, 0, 0);
		this.renderPlayer = player;

		// Random.Range with int arguments excludes the upper bound, so effectType is 1, 2 or 3.
		effectType = UnityEngine.Random.Range (1, 4);

		SetBigCardEffect ();

		this.gameObject.SetActive (true);
	}

	public void Show(Action onFinishAnimation, Action onClose) {
		this.onFinishAnimation = onFinishAnimation;
		this.onClose = onClose;

		transform.localPosition = Vector3.zero;

		ShowAnimation ();
	}

	IEnumerator ShowCard() {
		yield return null;
		gameObject.SetActive (true);
	}

	private void SetBigCardEffect() {
		MeshTextureLoader mtLoader = GetComponent<MeshTextureLoader> ();

		if (mtLoader == null) {
			mtLoader = gameObject.AddComponent<MeshTextureLoader> ();
		}

		// Variants 1 and 2 pass no texture property name; variant 3 names "_MainTex".
		switch (effectType) {
		case 1:
			MeshTextureStyles.LargePlayerCard (transform.Find (GetGradeEffectPath ()).GetComponent<MeshRenderer> (), mtLoader, renderPlayer.PlayerOrigin);
			break;
		case 2:
			MeshTextureStyles.LargePlayerCard(transform.Find(GetGradeEffectPath()).GetComponent<MeshRenderer>(), mtLoader, renderPlayer.PlayerOrigin);
			break;
		case 3:
			MeshTextureStyles.LargePlayerCard (transform.Find (GetGradeEffectPath()).GetComponent<MeshRenderer> (), mtLoader, renderPlayer.PlayerOrigin,"_MainTex");
			break;
		default:
			MeshTextureStyles.LargePlayerCard (transform.Find (GetGradeEffectPath()).GetComponent<MeshRenderer> (), mtLoader, renderPlayer.PlayerOrigin,"_MainTex");
			break;
		}
	}

	/// <summary>
	/// Buckets the grade by the enum's order: below ELITE is Low, from ELITE up to but not
	/// including HERO is Mid, and HERO and above is High. The result is both a child object name
	/// under each Effect{n} and part of the mesh path.
	/// </summary>
	private string GetGradeStr() {
		if (renderPlayer.PlayerOrigin.grade < PlayerGrade.ELITE) {
			// Low
			return "Low";
		} else if (renderPlayer.PlayerOrigin.grade >= PlayerGrade.ELITE && renderPlayer.PlayerOrigin.grade < PlayerGrade.HERO) {
			// Mid
			return "Mid";
		} else {
			// High
			return "High";
		}
	}

	/// <summary>
	/// Builds the path to the card mesh inside the chosen variant, with a suffix that follows the
	/// grade; for example effectType 2 with a Mid grade gives
	/// "Effect2/Mid/fx_bigcard_open02_yellow/card". Outside 1..3 it uses variant 3's path with no
	/// colour suffix.
	/// </summary>
	private string GetGradeEffectPath() {
		if (effectType > 0 && effectType < 4) {
			if (renderPlayer.PlayerOrigin.grade < PlayerGrade.ELITE) {
				//Low
				return string.Format("Effect{0}/{1}/fx_bigcard_open0{2}/card", effectType, GetGradeStr(), effectType);
			} else if (renderPlayer.PlayerOrigin.grade >= PlayerGrade.ELITE && renderPlayer.PlayerOrigin.grade < PlayerGrade.HERO) {
				//Mid
				return string.Format ("Effect{0}/{1}/fx_bigcard_open0{2}_yellow/card", effectType, GetGradeStr(), effectType);
			} else {
				//High
				return string.Format ("Effect{0}/{1}/fx_bigcard_open0{2}_red/card", effectType, GetGradeStr(), effectType);
			}
		} else {
			//default
			return string.Format ("Effect3/{0}/fx_bigcard_open03/card", GetGradeStr());
		}
	}

	/// <summary>
	/// Turns off all nine Effect1..3/Low|Mid|High effects so only the one ShowAnimation starts is
	/// visible. Each of those children must exist, because transform.Find returns null and
	/// GetComponent on null throws.
	/// </summary>
	public void ResetEffect() {
		for (int i = 0; i < 3; i++) {
			transform.Find (string.Format ("Effect{0}/{1}", i + 1, "Low")).GetComponent<EffectManager> ().Set (false, false, null);
			transform.Find (string.Format ("Effect{0}/{1}", i + 1, "Mid")).GetComponent<EffectManager> ().Set (false, false, null);
			transform.Find (string.Format ("Effect{0}/{1}", i + 1, "High")).GetComponent<EffectManager> ().Set (false, false, null);
		}
	}

	public void ShowAnimation() {
		string gradePath = string.Format("/{0}", GetGradeStr());
		switch (effectType) {
		case 1:
			// The callback moves the spawned effect object to local y 72.32.
			transform.Find("Effect1" + gradePath).GetComponent<EffectManager> ().Set (true, true, (GameObject obj) => {
			obj.transform.localPosition = new Vector3 (0f, 72.32f, 0);
			});

			SoundManager.Instance.PlaySoundByKey ("GACHA_CARDSHOW_01");

			break;
		case 2:
			transform.Find("Effect2" + gradePath).GetComponent<EffectManager> ().Set (true, true, (GameObject obj) => {
				obj.transform.localPosition = new Vector3 (0f, 72.32f, 0);
			});

			SoundManager.Instance.PlaySoundByKey ("GACHA_CARDSHOW_02");

			break;
		case 3:
			transform.Find("Effect3" + gradePath).GetComponent<EffectManager> ().Set (true, true, (GameObject obj) => {
				obj.transform.localPosition = new Vector3 (0f, 72.32f, 0);
			});

			SoundManager.Instance.PlaySoundByKey ("GACHA_CARDSHOW_03");

			break;
		default:
			transform.Find("Effect3" + gradePath).GetComponent<EffectManager> ().Set (true, true, (GameObject obj) => {
				obj.transform.localPosition = new Vector3 (0f, 72.32f, 0);
			});

			SoundManager.Instance.PlaySoundByKey ("GACHA_CARDSHOW_03");

			break;
		}

		// The coroutine is started by name, so renaming DelayBigCardOpenEffect breaks this call
		// without a compile error.
		StartCoroutine ("DelayBigCardOpenEffect");
	}

	IEnumerator PlayBurstSound() {
		switch (effectType) {
		case 1:
			yield return new WaitForSeconds (4.5f);
			break;
		case 2:
			yield return new WaitForSeconds (5f);
			break;
		case 3:
			yield return new WaitForSeconds (5f);
			break;
		default:
			yield return new WaitForSeconds (5f);
			break;
		}

		SoundManager.Instance.PlaySoundByKey ("GACHA_SEVERAL_SHOWRANK");
	}

	/// <summary>
	/// The total wait is 5.5 + 0.5 = 6 seconds for variant 1 and 6 + 0.5 = 6.5 seconds otherwise.
	/// </summary>
	IEnumerator DelayBigCardOpenEffect() {
		switch (effectType) {
		case 1:
			yield return new WaitForSeconds (5.5f);
			break;
		case 2:
			yield return new WaitForSeconds (6f);
			break;
		case 3:
			yield return new WaitForSeconds (6f);
			break;
		default:
			yield return new WaitForSeconds (6f);
			break;
		}

		yield return new WaitForSeconds (0.5f);

		if (onFinishAnimation != null) {
			onFinishAnimation ();
		}

		// Closing this popup is what sends the page away and calls onClose.
		PopupState state = UIManager.Instance.Popup<PlayerBigCardPopup>().OpenReadOnly (renderPlayer, false);
		state.OnClose = (p) => {
			OnClickClosePage();
		};
	}

	/// <summary>
	/// Replaces onClose but leaves the page's position and onFinishAnimation untouched.
	/// </summary>
	public void SkipBigCardAnimation(Action onClose) {
		this.onClose = onClose;

		PopupState state = UIManager.Instance.Popup<PlayerBigCardPopup>().OpenReadOnly (renderPlayer, false);
		state.OnClose = (p) => {
			OnClickClosePage();
		};
	}


	public void OnClickClosePage() {
		// Moves back to the same off-screen spot Init uses.
		transform.localPosition = new Vector3 (1000f, 0f, 0f);

		if (onClose != null) {
			onClose ();
		}
	}
}
