/*
 * Runs a popup that combines sub skill books of one grade into the next grade. Open stores the
 * book data and grade, and InitPopup resets the combine tweens, effects and labels. The combine
 * button starts either the normal combine request or the tutorial-finish request. On a successful
 * response that carries book data, the returned outcome goes into a field, the user is updated,
 * and CombineAnimation starts the tweens and the outcome effect; Result then lays out the
 * next-grade reward icons. Each reward tween that finishes calls OnFinishResult, which re-enables
 * the button and starts the tutorial dialogue coroutine, and a failed request closes the popup.
 */
using HRBall.DataModel;
using Valvador;
using Valvador.Http;
using Valvador.NGUI;
using Valvador.Resource;
using Valvador.UI;
using System.Collections;
using UnityEngine;

using Debug = UnityEngine.Debug;

namespace HRBall.Popup
{
public class SkillCombinePopup : NGUIPopup
{
	/// <summary>
	/// Grade of the books being combined; Result loads the product's texture and name from the
	/// grade one above this.
	/// </summary>
	SubSkillBookGrade subSkillBookGrade;
	SubSkillBookData subSkillBookData;
	/// <summary>
	/// Set from the server response before CombineAnimation reads it to pick which
	/// "Effect/{outcome}" to turn on.
	/// </summary>
	SubSkillBookCombineResult subSkillBookCombineResult;
	/// <summary>
	/// Holds each "Sb" child of "Combine" at its own child index; slots for other children stay
	/// null.
	/// </summary>
	Transform[] Sb;

	protected override void OnAwakeLayer()
	{
		base.OnAwakeLayer();

		EventDelegate.Add(Find<UIButton>("CombineBtn").onClick, new EventDelegate.Callback(OnClickCombineBtn));
	}

	public PopupState Open(SubSkillBookData data, SubSkillBookGrade subSkillBookGrade)
	{
		subSkillBookData = data;
		this.subSkillBookGrade = subSkillBookGrade;
		
		// A fresh array on every Open, so entries from an earlier open are dropped before
		// InitPopup fills it again.
		Sb = new Transform[10];

		// Runs before ShowLayer, so the tweens and labels are already reset when the layer
		// appears.
		InitPopup();

		ShowLayer();
		return state;
	}

	public void OnFinishCombine(GameObject go)
	{
		// Resizes the title widget to fit the outcome texture that Result assigned.
		Find<UITexture>("Result/Title").MakePixelPerfect();
		// Each tween is reset before it plays, so the result intro starts from its first frame
		// every time.
		Find<TweenScale>("Result/Title").ResetToBeginning();
		Find<TweenAlpha>("Result/Label").ResetToBeginning();
		Find<TweenAlpha>("Result/Title").ResetToBeginning();

		Find<TweenScale>("Result/Title").PlayForward();
		Find<TweenAlpha>("Result/Label").PlayForward();
		Find<TweenAlpha>("Result/Title").PlayForward();

		// Swaps the outcome-conditions frame and the combine view for the result view, which has
		// its own close button.
		Find("Frame/Sprite").SetActive(false);
		Find("Frame/Close").SetActive(true);
		Find("Combine").SetActive(false);
		Find("Result").SetActive(true);
	}

	void OnFinishResult()
	{
		// Each reward tween that finishes calls this method, so it can run more than once for a
		// single combine.
		Find<UIButton>("CombineBtn").isEnabled = true;
		LableStyles.ButtonGrayed3(Find<UILabel>("CombineBtn/Label"), true);
		Find<EffectManager>("CombineBtn/Effect").Set(true);

		// TutorialMent checks the tutorial trigger again after its delay, so starting it outside
		// the tutorial ends without adding any dialogue.
		StartCoroutine("TutorialMent");
	}

	void InitPopup()
	{
		Transform combine = Find<Transform>("Combine");
		// Loads the texture for the current grade from "item"; if it is null, the "Sb" pieces keep
		// the texture they already had.
		Texture skillBooktexture = SingletonMonoBehaviour<ResourceLoader>.Instance.LoadFrom<Texture>("item", subSkillBookData.subSkillBooks[subSkillBookGrade].resourceInfo.imageBigFileName);

		// Children are matched by name, so one loop resets the book pieces, the centre sprite and
		// every "Rotate1" ring.
		for (int i = 0; i < combine.childCount; i++)
		{
			if (combine.GetChild(i).name == "Sb")
			{
				if (skillBooktexture != null)
				{
					combine.GetChild(i).FindChild("Texture").GetComponent<UITexture>().mainTexture = skillBooktexture;
				}
				Sb[i] = combine.GetChild(i);
				// The position tween is disabled, reset and its object put at the tween's start
				// point, so the pieces stay still until CombineAnimation enables them.
				combine.GetChild(i).GetComponent<TweenPosition>().enabled = false;
				combine.GetChild(i).GetComponent<TweenPosition>().ResetToBeginning();
				combine.GetChild(i).localPosition = combine.GetChild(i).GetComponent<TweenPosition>().from;
			}

			if (combine.GetChild(i).name == "Sprite")
			{
				combine.GetChild(i).GetComponent<TweenRotation>().enabled = false;
				// The centre sprite spins once after 1s for 2s, ending at 3s after the animation
				// starts.
				combine.GetChild(i).GetComponent<TweenRotation>().style = UITweener.Style.Once;
				combine.GetChild(i).GetComponent<TweenRotation>().delay = 1f;
				combine.GetChild(i).GetComponent<TweenRotation>().duration = 2f;
				combine.GetChild(i).GetComponent<TweenRotation>().ResetToBeginning();
				combine.GetChild(i).localRotation = Quaternion.identity;
			}

			if (combine.GetChild(i).name.Contains("Rotate1"))
			{
				combine.GetChild(i).GetComponent<TweenRotation>().enabled = false;
				// Rotate1 rings spin once after 0.1s for 3.3s, ending at 3.4s, which is when the
				// reward tweens in Result begin.
				combine.GetChild(i).GetComponent<TweenRotation>().style = UITweener.Style.Once;
				combine.GetChild(i).GetComponent<TweenRotation>().delay = 0.1f;
				combine.GetChild(i).GetComponent<TweenRotation>().duration = 3.3f;
				combine.GetChild(i).GetComponent<TweenRotation>().ResetToBeginning();
				// Setting the rotation back to identity makes a reopened popup start upright
				// rather than at the last tween's angle.
				combine.GetChild(i).localRotation = Quaternion.identity;
			}
		}
		// Turns off the effect for every outcome value, because CombineAnimation turns on exactly
		// one of them by name.
		foreach (SubSkillBookCombineResult subSkillBookCombineResult in System.Enum.GetValues(typeof(SubSkillBookCombineResult)))
		{
			Find<EffectManager>("Effect/{0}", subSkillBookCombineResult).Set(false);
		}

		Find("Combine").SetActive(true);
		Find("Result").SetActive(false);
		Find("Reward").SetActive(false);

		Find<EffectManager>("CombineBtn/Effect").Set(true);

		Find("Frame/Sprite").SetActive(true);

		Find("CombineBtn").SetActive(true);
		Find("Close").SetActive(true);
		Find("Frame/Close").SetActive(false);
		// Shows the gold cost for this grade; the tutorial branch below overwrites it with "0".
		Find<UILabel>("CombineBtn/Sprite/Gold").text = subSkillBookData.subSkillBookCombineMaterials[subSkillBookGrade].useGold.ToString();

		// All three labels use the same format string with the count for their own outcome.
		Find<UILabel>("Frame/Sprite/Success").text = string.Format(Localization.Get("inventory_popup_skillCombination_text01"), subSkillBookData.subSkillCombineResultCondition[SubSkillBookCombineResult.SUCCESS]);
		Find<UILabel>("Frame/Sprite/Great").text = string.Format(Localization.Get("inventory_popup_skillCombination_text01"), subSkillBookData.subSkillCombineResultCondition[SubSkillBookCombineResult.GREAT_SUCCESS]);
		Find<UILabel>("Frame/Sprite/Ultra").text = string.Format(Localization.Get("inventory_popup_skillCombination_text01"), subSkillBookData.subSkillCombineResultCondition[SubSkillBookCombineResult.ULTRA_SUCCESS]);

		// Runs before the tutorial block, so during the tutorial the button ends up enabled
		// whatever the book count or gold.
		CheckEnableCombineBtn();

		if (CommonData.user.tutorialTriggers != null && CommonData.user.tutorialTriggers.Contains(TutorialTrigger.COMBINE_SUB_SKILL_BOOK))
		{
			Find<UILabel>("CombineBtn/Sprite/Gold").text = "0";
			Find<UIButton>("CombineBtn").isEnabled = true;
			LableStyles.ButtonGrayed3(Find<UILabel>("CombineBtn/Label"), true);
			Find<UISprite>("CombineBtn/Sprite").spriteName = "com_TextFrame_00_on";
			Find<EffectManager>("CombineBtn/Effect").Set(true);

			// When the tutorial overlay is up, the button's collider is added as the spot the
			// player must touch.
			if (TutorialPopup.IsActive)
			{
				TutorialPopup popup = UIManager.Instance.Popup<TutorialPopup>();
				popup.AddTouch(Find<BoxCollider>("CombineBtn"));
			}
		}


	}

	void CheckEnableCombineBtn()
	{
		// Both checks must pass, for example 3 books against a material count of 5 disables the
		// button even with enough gold.
		if (subSkillBookData.subSkillBooks[subSkillBookGrade].amount >= subSkillBookData.subSkillBookCombineMaterials[subSkillBookGrade].materialCount && CommonData.user.gold >= subSkillBookData.subSkillBookCombineMaterials[subSkillBookGrade].useGold)
		{
			Find<UIButton>("CombineBtn").isEnabled = true;
			LableStyles.ButtonGrayed3(Find<UILabel>("CombineBtn/Label"), true);
			Find<UISprite>("CombineBtn/Sprite").spriteName = "com_TextFrame_00_on";
			Find<EffectManager>("CombineBtn/Effect").Set(true);
		}
		else
		{
			Find<UIButton>("CombineBtn").isEnabled = false;
			LableStyles.ButtonGrayed3(Find<UILabel>("CombineBtn/Label"), false);
			Find<UISprite>("CombineBtn/Sprite").spriteName = "com_TextFrame_00_off";
			Find<EffectManager>("CombineBtn/Effect").Set(false);
		}
	}

	void Result(SubSkillBookCombineResult subSkillBookCombineResult)
	{
		Find("Reward").SetActive(true);
		// The reward texture is the next grade's, found by adding one to the grade's integer
		// value.
		Texture skillBooktexture = SingletonMonoBehaviour<ResourceLoader>.Instance.LoadFrom<Texture>("item", subSkillBookData.subSkillBooks[(SubSkillBookGrade)((int)subSkillBookGrade + 1)].resourceInfo.imageBigFileName);
		Transform result = Find<Transform>("Reward");

		// Integer half of the outcome's count, for example 4 gives 2 and 3 gives 1.
		int mid = subSkillBookData.subSkillCombineResultCondition[subSkillBookCombineResult] / 2;

		// There are five fixed reward slots, and slot i is shown only when i is less than the
		// outcome's count.
		for (int i = 0; i < 5; i++)
		{
			result.GetChild(i).gameObject.SetActive(i < subSkillBookData.subSkillCombineResultCondition[subSkillBookCombineResult]);

			if (skillBooktexture != null)
			{
				result.GetChild(i).FindChild("Texture").GetComponent<UITexture>().mainTexture = skillBooktexture;
			}

			// Each slot gets a 0.1s position tween from the origin to its place in a row centred
			// on x = 0.
			TweenPosition position = UITweener.Begin<TweenPosition>(result.GetChild(i).gameObject, 0.1f);
			position.from = new Vector3(0, 0, 0);
			// For an even count 4 with mid 2, the offsets are -1.5, -0.5, 0.5 and 1.5 sprite
			// widths; for an odd count 3 with mid 1, they are -1, 0 and 1.
			if (subSkillBookData.subSkillCombineResultCondition[subSkillBookCombineResult] % 2 == 0)
			{
				position.to = new Vector3((i + 0.5f - mid) * result.GetChild(i).GetComponent<UISprite>().localSize.x, result.GetChild(i).localPosition.y, 0);
			}
			else
			{
				position.to = new Vector3((i - mid) * result.GetChild(i).GetComponent<UISprite>().localSize.x, result.GetChild(i).localPosition.y, 0);
			}
			// A delay of 3.4s holds the rewards back until the Rotate1 spin ends.
			position.delay = 3.4f;
			position.eventReceiver = gameObject;
			position.callWhenFinished = "OnFinishResult";
			position.ResetToBeginning();
		}

		// Picks the title texture and sound for the outcome; any other value leaves the title as
		// it was.
		switch (subSkillBookCombineResult)
		{
			case SubSkillBookCombineResult.SUCCESS:
				{
					Find<UITexture>("Result/Title").mainTexture = SingletonMonoBehaviour<ResourceLoader>.Instance.LoadFrom<Texture>("game", "txt_combine_success_01");
					SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey("INVEN_SKILL_COMBINE_SUC_01");
					break;
				}
			case SubSkillBookCombineResult.GREAT_SUCCESS:
				{
					Find<UITexture>("Result/Title").mainTexture = SingletonMonoBehaviour<ResourceLoader>.Instance.LoadFrom<Texture>("game", "txt_combine_success_02");
					SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey("INVEN_SKILL_COMBINE_SUC_02");
					break;
				}
			case SubSkillBookCombineResult.ULTRA_SUCCESS:
				{
					Find<UITexture>("Result/Title").mainTexture = SingletonMonoBehaviour<ResourceLoader>.Instance.LoadFrom<Texture>("game", "txt_combine_success_03");
					SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey("INVEN_SKILL_COMBINE_SUC_03");
					break;
				}
		}
		// The result text combines the outcome's count with the next grade's item name.
		Find<UILabel>("Result/Label").text = string.Format(Localization.Get("inventory_popup_skillCombination_text07"), subSkillBookData.subSkillCombineResultCondition[subSkillBookCombineResult], subSkillBookData.subSkillBooks[(SubSkillBookGrade)((int)subSkillBookGrade + 1)].resourceInfo.itemNameJp);
	}

	IEnumerator TutorialMent()
	{
		yield return new WaitForSeconds(1.0f);

		if (CommonData.user.tutorialTriggers != null && CommonData.user.tutorialTriggers.Contains(TutorialTrigger.COMBINE_SUB_SKILL_BOOK) && TutorialPopup.IsActive)
		{
			TutorialPopup tutorial = UIManager.Instance.Popup<TutorialPopup>();

			tutorial.AddMent("navi_08", "tutorial_trigger_skillbook03", false);
			tutorial.AddMent("navi_03", "tutorial_trigger_skillbook04", false);
			tutorial.AddMent("navi_02", "tutorial_trigger_skillbook05", false);
			tutorial.AddMent("navi_08", "tutorial_trigger_skillbook05_1", false);
			tutorial.AddEnd();
			// Removing the trigger means later OnFinishResult calls, and later opens, take the
			// normal path.
			CommonData.user.tutorialTriggers.Remove(TutorialTrigger.COMBINE_SUB_SKILL_BOOK);
		}
	}

	void CombineAnimation()
	{
		// The button is disabled and greyed while the animation plays.
		Find<UIButton>("CombineBtn").isEnabled = false;
		LableStyles.ButtonGrayed3(Find<UILabel>("CombineBtn/Label"), false);
		Find<EffectManager>("CombineBtn/Effect").Set(false);

		Find<EffectManager>("Effect/{0}", subSkillBookCombineResult).Set(true);
		SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey("INVEN_SKILL_COMBINE");

		// Enabling the tweens that InitPopup disabled starts the combine animation.
		foreach (Transform combine in Find<Transform>("Combine"))
		{
			if (combine.name == "Sb")
			{
				combine.GetComponent<TweenPosition>().enabled = true;
			}

			if (combine.name == "Sprite")
			{
				combine.GetComponent<TweenRotation>().enabled = true;
			}

			if (combine.name.Contains("Rotate1"))
			{
				combine.GetComponent<TweenRotation>().enabled = true;
			}
		}

		// Result runs right away, but its tweens wait 3.4s, so the rewards appear only after the
		// combine spin.
		Result(subSkillBookCombineResult);
	}

	void OnClickCombineBtn()
	{
		// The button and close controls are hidden during the request, so no second request or
		// close can start mid-combine.
		Find<EffectManager>("CombineBtn/Effect").Set(false);
		Find("CombineBtn").SetActive(false);
		Find("Close").SetActive(false);
		Find("Frame/Sprite").SetActive(false);

		// Without a trigger list, the normal combine request runs.
		if (CommonData.user.tutorialTriggers != null)
		{
			if (CommonData.user.tutorialTriggers.Contains(TutorialTrigger.COMBINE_SUB_SKILL_BOOK))
			{
				StartCoroutine("PostFinishCombineTutorial");
			}
			else
			{
				StartCoroutine("SubSkillBookCombine");
			}
		}
		else
		{
			StartCoroutine("SubSkillBookCombine");
		}
	}

	private IEnumerator SubSkillBookCombine()
	{
		HttpRequest r = HttpApi.SubSkillBookCombine(subSkillBookData, subSkillBookGrade);
		Find<EffectManager>("Effect/Fire").Set(true);
		// Labels the centre with the target grade, for example "+2" when combining grade value 1.
		Find<UILabel>("Combine/Sprite/Grade").text = "+" + ((int)subSkillBookGrade + 1);


		yield return r.Send();


		// The popup animates only when the request succeeded and the response holds book data.
		if (r.IsSucceeded)
		{
			CombineResponse response = r.ResponseJson<CombineResponse>();
			SubSkillBookData subSkillBookData = response.subSkillBookData;
			subSkillBookCombineResult = response.subSkillBookCombineResult;
			SubSkillBookGrade subSkillBookGrade = response.subSkillBookGrade;
			if (subSkillBookData != null)
			{
				response.user.UpdateUser();

				CombineAnimation();
			}
			
			else
			{
				Debug.Log("서버에서 Data가 안넘어옴. 뭐지?");
			}
		}
		else
		{
			Close();
		}
	}

	private IEnumerator PostFinishCombineTutorial()
	{
		// The tutorial request sends no book data or grade, but its response is handled just like
		// the normal combine.
		HttpRequest r = HttpApi.PostFinishCombineTutorial();
		yield return r.Send();

		if (r.IsSucceeded)
		{
			CombineResponse response = r.ResponseJson<CombineResponse>();
			SubSkillBookData subSkillBookData = response.subSkillBookData;
			subSkillBookCombineResult = response.subSkillBookCombineResult;
			SubSkillBookGrade subSkillBookGrade = response.subSkillBookGrade;
			if (subSkillBookData != null)
			{
				response.user.UpdateUser();

				CombineAnimation();
			}

			else
			{
				Debug.Log("서버에서 Data가 안넘어옴. 뭐지?");
			}
		}
		else
		{
			Close();
		}
	}
}
}
