/*
 * Clickable label: a click on a URL inside the label text opens it in the in-app web view.
 */
using UnityEngine;
using HRBall;
using Valvador;

public class HyperLinkLabel : MonoBehaviour {
	
	void OnClick()
	{
		UILabel label = GetComponent<UILabel>();
		if (label != null)
		{
			//クリックした位置からURLがないか探す
			string url = label.GetUrlAtPosition(UICamera.lastHit.point);
			if(!string.IsNullOrEmpty(url))
			{
				// Opened with an empty title; clicks on text without a URL do nothing.
				ToyManager.Instance.ShowWebView("", url);
			}
		}
	}
}
