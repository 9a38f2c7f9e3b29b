/*
 * Runs a scripted tutorial from a queue of steps that callers fill with the Add methods. Each step
 * either types out a speech line or waits until the player repeats a gesture on a highlighted
 * collider or swipes through a scroll view. OnShow clears the queue and starts the Loop coroutine,
 * so steps enqueued before OnShow runs are lost. Loop takes one step at a time and waits for its
 * coroutine to finish, and an End step closes the popup. The input handlers registered in
 * OnFirstShow set shared flags (skipMent, touched, pressed, longPressed), which the step
 * coroutines reset and then poll once per frame.
 */
using System.Collections;
using System.Collections.Generic;
using Valvador.Data;
using Valvador.NGUI;
using Valvador.UI;
using UnityEngine;

namespace HRBall.Popup
{
	public partial class TutorialPopup : NGUIPopup
	{
		/// <summary>
		/// Static, so it is shared by every instance; OnEnableLayer and OnDisableLayer keep it
		/// equal to whether this popup's layer is enabled.
		/// </summary>
		public static bool IsActive { get; private set; }

		private enum StepTypes
		{
			Ment, Touch, Press, LongPress, Swipe, End
		}
		/// <summary>
		/// One queued instruction; only the fields that its stepType uses are filled in by the
		/// matching Add method.
		/// </summary>
		private class Step
		{
			public StepTypes stepType;
			public string character;
			public string mentKey;
			public BoxCollider collider;
			public UIScrollView scrollView;
			public bool hideSlate;
			public float delay;
		}

		/// <summary>
		/// True when the last finished step was a Ment, so that PlayMent does not replay the
		/// black-slate tween between consecutive lines.
		/// </summary>
		private bool continuedMent = false;
		/// <summary>
		/// Set by a click on Dim. During typing the first click completes the line, and the next
		/// click dismisses it.
		/// </summary>
		private bool skipMent = false;
		private bool touched = false;
		private bool pressed = false;
		private bool longPressed = false;
		private Queue<Step> steps = new Queue<Step>();

		public void AddMent(string character, string mentKey, bool hideSlate = false)
		{
			steps.Enqueue(new Step() {
				stepType = StepTypes.Ment,
				character = character,
				mentKey = mentKey,
				hideSlate = hideSlate,
			});
		}

		public void AddTouch(BoxCollider collider)
		{
			steps.Enqueue(new Step() {
				stepType = StepTypes.Touch,
				collider = collider,
			});
		}

		public void AddPress(BoxCollider collider)
		{
			steps.Enqueue(new Step() {
				stepType = StepTypes.Press,
				collider = collider,
			});
		}

		public void AddLongPress(BoxCollider collider)
		{
			steps.Enqueue(new Step() {
				stepType = StepTypes.LongPress,
				collider = collider,
			});
		}

		public void AddSwipe(UIScrollView scrollView, float delay = 0f)
		{
			steps.Enqueue(new Step() {
				stepType = StepTypes.Swipe,
				scrollView = scrollView,
				delay = delay,
			});
		}

		public void AddEnd()
		{
			steps.Enqueue(new Step() {
				stepType = StepTypes.End,
			});
		}

		public PopupState Open()
		{
			return this.ShowPopup();
		}

		protected override void OnFirstShow()
		{
			EventDelegate.Set(Find<UIButton>("Dim").onClick, () => {
				skipMent = true;
			});

			// The OnPress handler only ever raises pressed, because a release (b false) leaves an
			// earlier true in place until RelayPress resets it.
			Find<DataHolder>("Touch/Widget").OnEvent.Add(new DataEvents() {
				OnClick = e => { touched = true; },
				OnLongPress = e => { longPressed = true; },
				OnPress = (e, b) => { pressed = pressed ? true : b; }
			});
		}

		/// <summary>
		/// Lets other code complete a pending Press step without an event from the overlay widget.
		/// </summary>
		public void SetPressed()
		{
			pressed = true;
		}

		protected override void OnShow()
		{
			Find("Touch/Widget/LongPressEffect").SetActive(false);
			Find("Touch/Widget/TouchEffect").SetActive(false);
			Find("Touch").SetActive(false);
			Find("Drag").SetActive(false);
			Find("Ment").SetActive(false);
			continuedMent = false;
			steps.Clear();

			StartCoroutineWhenActive("Loop");
		}

		protected override void OnEnableLayer()
		{
			IsActive = true;
		}

		protected override void OnDisableLayer()
		{
			IsActive = false;
		}

		private IEnumerator Loop()
		{
			while (true)
			{
				if (steps.Count > 0)
				{
					Step step = steps.Dequeue();
					switch (step.stepType)
					{
					case StepTypes.Ment: yield return StartCoroutine(PlayMent(step)); break;
					case StepTypes.Touch: yield return StartCoroutine(RelayTouch(step)); break;
					case StepTypes.Press: yield return StartCoroutine(RelayPress(step)); break;
					case StepTypes.LongPress: yield return StartCoroutine(RelayLongPress(step)); break;
					case StepTypes.Swipe: yield return StartCoroutine(RelaySwipe(step)); break;
					// Any steps still queued stay in the queue until the next OnShow clears them.
					case StepTypes.End: Close(); yield break;
					}
					continuedMent = step.stepType == StepTypes.Ment;
				}
				else
				{
					// An empty queue breaks the chain, so a Ment that is queued later replays the
					// slate tween.
					continuedMent = false;
					yield return new WaitForEndOfFrame();
				}
			}
		}

		/// <summary>
		/// Types one character every 0.03 s, so a 40-character line takes about 1.2 s unless Dim is
		/// clicked.
		/// </summary>
		private IEnumerator PlayMent(Step step)
		{
			string ment = Localization.Get(step.mentKey);
			int length = ment.Length;

			var label = Find<UILabel>("Ment/Label");
			var baloon = Find<UISprite>("Ment/Label/Sprite");
			var skip1 = Find<UIWidget>("Ment/Label/Skip1");
			var skip2 = Find<UIWidget>("Ment/Label/Skip2");

			skipMent = false;

			Find<TextureAssetLoader>("Ment/Navi").AssetName = step.character;
			Find<TextureAssetLoader>("Ment/Navi").Reload();

			label.text = string.Empty;
			baloon.UpdateAnchors();
			skip1.gameObject.SetActive(true);
			skip2.gameObject.SetActive(false);
			skip1.UpdateAnchors();

			// Taken before the slate is switched on, so tween is true when the previous line had
			// hideSlate set and the slate is now appearing.
			var tween = !Find("Ment/TopBlack").activeSelf;
			Find("Ment/TopBlack").SetActive(!step.hideSlate);
			Find("Ment/BottomBlack").SetActive(!step.hideSlate);
			Find("Ment").SetActive(true);

			if (!continuedMent || tween)
			{
				if (!step.hideSlate)
				{
					var topBlack = Find<UITweener>("Ment/TopBlack");
					var bottomBlack = Find<UITweener>("Ment/BottomBlack");
					topBlack.ResetToBeginning();
					topBlack.PlayForward();
					bottomBlack.ResetToBeginning();
					bottomBlack.PlayForward();
				}
			}

			for (int i = 1; i <= length && !skipMent; i++)
			{
				yield return new WaitForSeconds(0.03f);
				label.text = ment.Substring(0, i);
				baloon.UpdateAnchors();
				skip1.UpdateAnchors();
			}

			// Clears the flag so that the click that finished the typing does not also dismiss the
			// line in the wait loop below.
			if (skipMent)
			{
				label.text = ment;
				baloon.UpdateAnchors();
				skipMent = false;
			}

			// Skip1 is the marker shown while text is typing and skip2 the marker shown while
			// waiting for dismissal.
			skip1.gameObject.SetActive(false);
			skip2.gameObject.SetActive(true);
			skip2.UpdateAnchors();

			while (!skipMent)
			{
				yield return new WaitForEndOfFrame();
			}

			Find("Ment").SetActive(false);
		}

		/// <summary>
		/// Moves the overlay widget onto the target collider and gives it the same size. It then
		/// sets the texture border to the distance from each texture edge to the widget, taking the
		/// widget's local position as an offset from the texture centre. Example: a 1280x720
		/// texture and a 100x50 widget at (0,0) give left 590, right 590, top 335 and bottom 335.
		/// </summary>
		private void SetTouchPosition(BoxCollider collider)
		{
			var texture = Find<UITexture>("Touch");
			var widget = Find<UIWidget>("Touch/Widget");
			var trans = widget.transform;
			var border = new Vector4();
			int width = (int)collider.size.x;
			int height = (int)collider.size.y;

			trans.position = collider.transform.position;
			// World positions are aligned first, and then the collider's center offset is added in
			// local space.
			trans.localPosition += collider.center;
			widget.Size(width, height);
			widget.GetComponent<BoxCollider>().size = collider.size;

			border.x = trans.localPosition.x - width / 2 + texture.width / 2;
			border.z = texture.width - border.x - width;
			border.w = -trans.localPosition.y - height / 2 + texture.height / 2;
			border.y = texture.height - border.w - height;
			texture.border = border;
		}

		/// <summary>
		/// Waits until the target is both active and enabled. It then catches the click on the
		/// overlay and forwards OnClick to the target through SendMessage, so the target's own
		/// handler still runs.
		/// </summary>
		private IEnumerator RelayTouch(Step step)
		{
			while (!step.collider.gameObject.activeInHierarchy || !step.collider.enabled)
			{
				yield return new WaitForEndOfFrame();
			}

			SetTouchPosition(step.collider);
			
			Find("Touch").SetActive(true);
			Find("Touch/Widget/TouchEffect").SetActive(true);

			touched = false;
			while (!touched)
			{
				yield return new WaitForEndOfFrame();
			}

			Find("Touch/Widget/TouchEffect").SetActive(false);
			Find("Touch").SetActive(false);

			step.collider.gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		}

		private IEnumerator RelayPress(Step step)
		{
			while (!step.collider.gameObject.activeInHierarchy || !step.collider.enabled)
			{
				yield return new WaitForEndOfFrame();
			}

			SetTouchPosition(step.collider);
			
			Find("Touch").SetActive(true);
			Find("Touch/Widget/TouchEffect").SetActive(true);

			// Cleared here so that a press from earlier in the tutorial cannot complete this step;
			// SetPressed can still complete it.
			pressed = false;
			while (!pressed)
			{
				yield return new WaitForEndOfFrame();
			}

			Find("Touch/Widget/TouchEffect").SetActive(false);
			Find("Touch").SetActive(false);

			// Only the press-down message (true) is forwarded; no release is sent.
			step.collider.gameObject.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		}

		/// <summary>
		/// Works the same way as RelayTouch, but shows the long-press effect and forwards
		/// OnLongPress.
		/// </summary>
		private IEnumerator RelayLongPress(Step step)
		{
			while (!step.collider.gameObject.activeInHierarchy || !step.collider.enabled)
			{
				yield return new WaitForEndOfFrame();
			}

			SetTouchPosition(step.collider);
			
			Find("Touch").SetActive(true);
			Find("Touch/Widget/LongPressEffect").SetActive(true);

			longPressed = false;
			while (!longPressed)
			{
				yield return new WaitForEndOfFrame();
			}

			Find("Touch/Widget/LongPressEffect").SetActive(false);
			Find("Touch").SetActive(false);

			step.collider.gameObject.SendMessage("OnLongPress", SendMessageOptions.DontRequireReceiver);
		}

		/// <summary>
		/// Requires the player to centre every other child of the scroll view once and then come
		/// back to the child that was centred at the start. After the first move, the arrow for the
		/// direction already taken is hidden. Once every child has been visited, only the opposite
		/// arrow is shown, which points back toward the start.
		/// </summary>
		private IEnumerator RelaySwipe(Step step)
		{
			// Children that have not been centred yet; the initially centred child is removed
			// below.
			var remained = new List<GameObject>();
			float x0 = step.scrollView.transform.localPosition.x;
			var center = step.scrollView.GetComponent<UICenterOnChild>();

			for (int i = 0; i < step.scrollView.transform.childCount; i++)
			{
				remained.Add(step.scrollView.transform.GetChild(i).gameObject);
			}

			Find<UIDragScrollView>("Drag").scrollView = step.scrollView;
			var initialCenter = center.centeredObject;
			remained.Remove(initialCenter);
			Find("Drag").SetActive(true);
			Find("Drag/Left").SetActive(true);
			Find("Drag/Right").SetActive(true);

			while (!remained.Contains(center.centeredObject))
			{
				yield return new WaitForEndOfFrame();
			}

			remained.Remove(center.centeredObject);
			// True when the content moved toward positive x on the first swipe.
			var right = step.scrollView.transform.localPosition.x > x0;

			if (right)
			{
				Find("Drag/Right").SetActive(false);
			}
			else
			{
				Find("Drag/Left").SetActive(false);
			}

			// Each frame removes whichever child is currently centred, until every child has been
			// visited.
			while (remained.Count > 0)
			{
				remained.Remove(center.centeredObject);
				yield return new WaitForEndOfFrame();
			}

			Find("Drag/Left").SetActive(!right);
			Find("Drag/Right").SetActive(right);

			while (initialCenter != center.centeredObject)
			{
				yield return new WaitForEndOfFrame();
			}

			Find("Drag/Left").SetActive(false);
			Find("Drag/Right").SetActive(false);

			// Keeps the Drag object active for step.delay seconds after both arrows are hidden.
			if (step.delay > 0f)
			{
				yield return new WaitForSeconds(step.delay);
			}

			Find("Drag").SetActive(false);
		}
	}
}
