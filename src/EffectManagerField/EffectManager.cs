/*
 * Sets up a UI effect, either a clone of a prefab parented under this object or this object
 * itself, moves its whole hierarchy onto a configured layer and shows or hides it. The Set
 * overloads create the effect on first use and then toggle it, recording whether it was hidden on
 * purpose. On each FixedUpdate, when a target widget is given, the effect's render queues are
 * placed one step above or below that widget's draw call, so the effect draws in front of or
 * behind it. ClickEffect raises the queues to 3500, then fires a callback after two seconds and
 * hides the object.
 */
using Valvador;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using HRBall.Components;
using HRBall.Common;

namespace EffectManagerField
{
	/// <summary>
	/// The widget the effect is layered against, the side to draw on, and the prefab to clone.
	/// </summary>
	[Serializable]
	public class RenderQueueOption
	{
		/// <summary>
		/// When null, FixedUpdate leaves every render queue as it is.
		/// </summary>
		public UIWidget m_target;	//optional
		public RenderTargetType m_type;
		/// <summary>
		/// FRONT adds 1 to the target's queue and BACK subtracts 1.
		/// </summary>
		public enum RenderTargetType
		{
			FRONT = 0,// in front of target
			BACK = 1// behind target
		}

		/// <summary>
		/// Read only when SetEffect runs, so Set(bool, GameObject) changes the effect only if none
		/// exists yet.
		/// </summary>
		public GameObject effectPrefab;
	}
	[Serializable]
	public class LoopOption
	{
		public bool enable;
		public bool isLoop;
		public float loopTimeAmount = 2f;
	}
	[Serializable]
	public class ScrollViewOption
	{
		public bool enable;
	}
	[Serializable]
	public class OtherEffectOption
	{
		/// <summary>
		/// SetEffect activates the effect object only when this is false.
		/// </summary>
		public bool hiddenStart;
		/// <summary>
		/// Copied onto the ScrollViewEffectItem that SetEffect adds.
		/// </summary>
		public bool ReplayOnEnable;
		public bool childReplay;
		/// <summary>
		/// Resolved with LayerMask.NameToLayer and applied to every transform under the effect
		/// object.
		/// </summary>
		public string layer = "UI";
	}
		
}

public class EffectManager : MonoBehaviour
{
	public EffectManagerField.RenderQueueOption renderQueueOption;
	public EffectManagerField.LoopOption loopOption;
	public EffectManagerField.ScrollViewOption scrollViewOption;
	public EffectManagerField.OtherEffectOption otherEffectOption;

	/// <summary>
	/// Captured in SetEffect, inactive children included; queue writes go through
	/// Renderer.material, which gives each renderer its own material instance.
	/// </summary>
	private Renderer[] _renderers;
	/// <summary>
	/// The queue written last, so the renderers are rewritten only when the computed value changes.
	/// </summary>
	private int _lastQueue = 0;

	private bool firstTime = true;
	private bool isModifier = false;
    /// <summary>
    /// Null until SetEffect runs; the Set overloads and FixedUpdate check it before use.
    /// </summary>
    private GameObject effectObj;
    public bool IsShow { get; private set; }
    private bool isHiddenState;
	/// <summary>
	/// A Set call on an inactive object runs SetEffect and then activates it, which triggers Awake;
	/// the early return keeps that from cloning the prefab a second time.
	/// </summary>
	void Awake()
	{
        if(effectObj != null){
            return;
        }
		SetEffect ();
	}

	void SetEffectLayer(Transform t,string layerName)
	{
		t.gameObject.layer = LayerMask.NameToLayer(layerName);

		foreach (Transform v in t)
		{
			SetEffectLayer (v,layerName);
		}
	}

	/// <summary>
	/// Each call clones the prefab again when one is set, and AlreadySetEffectObj calls it without
	/// checking effectObj.
	/// </summary>
	void SetEffect()
	{
		if (renderQueueOption.effectPrefab != null) {
			effectObj = InstantiateEffect (renderQueueOption.effectPrefab, transform);
		} else {
			effectObj = this.gameObject;
		}

		// Passing true also picks up renderers that start inactive, so they still get their queues
		// set later.
		_renderers = effectObj.GetComponentsInChildren<Renderer>(true);
		Transform[] effectObjectTransformArr = effectObj.GetComponentsInChildren<Transform>(true);
		foreach (Transform v in effectObjectTransformArr)
			v.gameObject.layer = LayerMask.NameToLayer (otherEffectOption.layer);

        // The component is added only when it is missing, so ReplayOnEnable is copied only at that
        // moment.
        if (scrollViewOption.enable && effectObj.GetComponent<ScrollViewEffectItem>() == null)
        {
            effectObj.AddComponent<ScrollViewEffectItem>();
			effectObj.GetComponent<ScrollViewEffectItem>().ReplayOnEnable = otherEffectOption.ReplayOnEnable;
        }

        effectObj.SetActive(!otherEffectOption.hiddenStart);
        
		
	}

	/// <summary>
	/// Places the clone at the parent's origin with a uniform scale of 640 and keeps the prefab's
	/// name, so no "(Clone)" suffix is added. Only the root gets the layer here; SetEffect sets the
	/// layer on the rest.
	/// </summary>
	GameObject InstantiateEffect(GameObject original, Transform parent)
	{
		GameObject effect = GameObject.Instantiate(original) as GameObject;
		effect.transform.parent = parent;
		effect.transform.localPosition = Vector3.zero;
		effect.transform.gameObject.layer = LayerMask.NameToLayer (otherEffectOption.layer);
		effect.transform.localScale = new Vector3 (640f, 640f, 640f);
		effect.name = original.name;
		return effect;
	}

	void OnEnable()
	{
		isModifier = false;
		if (firstTime)
		{
			firstTime = false;
		}
		else if(otherEffectOption.ReplayOnEnable && !isHiddenState)
		{
			if (effectObj == null)
			{
				return;
			}
			
		}
	}

    

	public void AlreadySetEffectObj()
	{
		SetEffect();
	}

    /// <summary>
    /// Builds the effect if needed and activates this object when it is inactive in the hierarchy,
    /// then shows or hides only the effect.
    /// </summary>
    public void Set(bool isShow)
    {
        if (effectObj == null)
        {
            SetEffect();
        }
        isHiddenState = !isShow;
        if (!this.gameObject.activeInHierarchy)
        {
            this.gameObject.SetActive(true);
        }
        effectObj.SetActive(isShow);
        IsShow = isShow;
    }
    public void Set(bool isShow, bool gameObjectShow, Action<GameObject> onSet = null)
    {
        if (effectObj == null)
        {
            SetEffect();
        }
        isHiddenState = !isShow;
        if (!this.gameObject.activeInHierarchy)
        {
            this.gameObject.SetActive(true);
        }
        effectObj.SetActive(isShow);
        // Runs after the effect is toggled, so the effect can be marked shown while the host
        // object itself stays hidden.
        this.gameObject.SetActive(gameObjectShow);

        if (onSet != null && effectObj != null)
        {
            onSet(effectObj);
        }
        IsShow = isShow;
    }
    /// <summary>
    /// Does not activate the host object, unlike the other overloads.
    /// </summary>
    public void Set(bool isShow, GameObject prefab)
    {
        renderQueueOption.effectPrefab = prefab;
        if (effectObj == null)
        {
            SetEffect();
        }
        isHiddenState = !isShow;
        effectObj.SetActive(isShow);
        IsShow = isShow;

    }
    public void Set(bool isShow, Action<GameObject> onSet)
    {
        this.Set(isShow);
        this.IsShow = isShow;

        if (onSet != null && effectObj != null)
            onSet(effectObj);
    }
	/// <summary>
	/// The object is activated first because a coroutine cannot start on an inactive object. Queue
	/// 3500 replaces any value that SetRenderQueue wrote.
	/// </summary>
	public void ClickEffect(HRBallUIManager.ClickEffectObject obj, Action<HRBallUIManager.ClickEffectObject> onFinish)
	{
		this.gameObject.SetActive(true);
		foreach (Renderer v in _renderers)
		{
			if (v != null)
				v.material.renderQueue = 3500;
		}

		StartCoroutine(DestroyClickObj(obj, onFinish));
	}
	/// <summary>
	/// WaitForSeconds runs on scaled time. The callback gets the click object before this object is
	/// hidden.
	/// </summary>
	IEnumerator DestroyClickObj(HRBallUIManager.ClickEffectObject obj, Action<HRBallUIManager.ClickEffectObject> onFinish)
	{
		yield return new WaitForSeconds (2f);
		onFinish (obj);
		this.gameObject.SetActive(false);
	}

	void FixedUpdate()
	{
        if (effectObj == null)
        {
            return;
        }
		if (renderQueueOption.m_target != null)
		{
			this.SetRenderQueue ();
		}
	}

	/// <summary>
	/// The widget's queue as last seen. While it stays the same, SetRenderQueue returns early and
	/// skips the renderer loop.
	/// </summary>
	int beforeTargetRenderQueue = 0;
	void SetRenderQueue()
	{
		// The widget has no draw call until it has been drawn, so no queue can be read yet.
		if (renderQueueOption.m_target.drawCall == null)
			return;
		
		if (beforeTargetRenderQueue == renderQueueOption.m_target.drawCall.renderQueue)
			return;

		bool isFront = renderQueueOption.m_type == EffectManagerField.RenderQueueOption.RenderTargetType.FRONT;
		int targetRendeQueue = renderQueueOption.m_target.drawCall.renderQueue;
		beforeTargetRenderQueue = targetRendeQueue;
		if (renderQueueOption.m_target != null)
		{
			// Example: a target queue of 3000 gives 3001 for FRONT and 2999 for BACK.
			targetRendeQueue += !isFront ? -1 : 1 ;
		}
		else
		{
			targetRendeQueue = 3090;
		}

		if (_lastQueue != targetRendeQueue)
		{
			_lastQueue = targetRendeQueue;
			foreach (Renderer v in _renderers)
			{
				if (v != null)
					v.material.renderQueue = _lastQueue;
			}
		}
	}

	IEnumerator SetRenderQueueDelay()
	{
		yield return null;
	}
}
