/*
 * Holds a UITexture assigned in the inspector and replaces its texture on request.
 */
using UnityEngine;

public class UIBackGround : MonoBehaviour
{

	[SerializeField]
	UITexture background;

	public void SetBackgroundTexture(Texture tex){
		this.background.mainTexture = tex;
	}
}
