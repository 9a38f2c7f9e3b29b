/// <summary>
/// UVスクロールアニメーション再生
/// </summary>
using UnityEngine;

/// <summary>
/// Each LateUpdate samples curveU and curveV at the seconds since mStartTime and writes them as a
/// texture offset on every material of the renderer found in Start.
/// </summary>
public class UVCurve : MonoBehaviour
{
	// UVオフセット再生カーブ
	public AnimationCurve curveU;
	public AnimationCurve curveV;

	// ターゲットテクスチャ
	public TargetTexture	m_targetTexture;
	public enum TargetTexture
	{
		Main,		// shader:_MainTex
		Sub,		// shader:_SubTex
		Mask,		// shader:_MaskTex
		Flow,		// shader:_FlowTex
		Distortion,	// shader:_DistortionTex
	}
	/// <summary>
	/// Maps a target to its shader property name; Main and any unlisted value give _MainTex.
	/// </summary>
	public static string GetTargetTextureName(TargetTexture targetTexture)
	{
		switch (targetTexture) {
		case TargetTexture.Sub	:		return "_SubTex";
		case TargetTexture.Mask	:		return "_MaskTex";
		case TargetTexture.Flow	:		return "_FlowTex";
		case TargetTexture.Distortion:	return "_DistortionTex";
		case TargetTexture.Main	:
		default :
			return "_MainTex";
		}
	}

	// 再生位置をランダムで開始
	public bool m_randomStartTime = false;

	// 再有効時に再度再生する
	public bool replayOnEnable;

	// uv計算後の結果
	protected Vector2 resultVector = Vector2.zero;
	
	// 再生開始時間
	protected float mStartTime;
	
	// マテリアル取得用
	protected Renderer mRenderer;
	
	// 初期化
	void Start()
	{
		mRenderer = GetComponent<Renderer>();
		mStartTime = Time.time;
		
		// ランダム
		if( m_randomStartTime ) {
			// This replaces the clock, so elapsed time counts from within the first second of
			// play, not from Start: Time.time 10 with Random.value 0.3 gives 9.7.
			mStartTime = Random.value;
		}
	}

	void OnEnable()
	{
		if( replayOnEnable ) {
			// Unity calls OnEnable before Start, so on first enable Start overwrites this reset.
			mStartTime = Time.time;
		}
	}

	void LateUpdate()
	{
		// 経過時間
		float time = Time.time - mStartTime;
		
		// uv計算結果取り出し
		float u = curveU.Evaluate(time);
		// Past the last key each curve's wrap mode decides the value, so looping is set on the
		// curve.
		float v = curveV.Evaluate(time);

		resultVector.x = u;
		resultVector.y = v;
		
		// メインテクスチャ
		if( m_targetTexture == TargetTexture.Main ) {
			for (var i = 0; i < mRenderer.materials.Length; ++i)
			{
				mRenderer.materials[i].mainTextureOffset = resultVector;
			}
		}
		// 他のテクスチャ
		else {
			for (var i = 0; i < mRenderer.materials.Length; ++i)
			{
				// 特定のテクスチャのuv操作
				mRenderer.materials[i].SetTextureOffset(GetTargetTextureName(m_targetTexture), resultVector);
			}
		}
	}
}
