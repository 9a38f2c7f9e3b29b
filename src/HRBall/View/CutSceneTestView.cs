/*
 * Shows a cut-scene overlay texture, with Show loading the sound table before showing the layer.
 * Animation events pass a texture name to ShowCutSceneFostEffect. The overlay widget is looked up
 * by name once and cached. The texture comes from the resource loader, or else from the
 * inspector-assigned array.
 */
using UnityEngine;
using Valvador;
using Valvador.Resource;
using Valvador.UI;
using HRBall.View;
namespace HRBall.View
{
	public class CutSceneTestView : UIView {
	
		public Texture[] fostEffects;
	
		UITexture fostEffect = null;
	
		public void  Show()
		{
			SingletonMonoBehaviour<SoundManager>.Instance.LoadSoundTable();
			ShowLayer();		
		}
	
		public void ShowCutSceneFostEffect(AnimationEvent param)
		{
			if (fostEffect == null)
				fostEffect = Find<UITexture>("CutSceneFostEffect");
		
			if(fostEffect != null)
			{
				if(param.stringParameter != string.Empty)
				{
					fostEffect.mainTexture = SingletonMonoBehaviour<ResourceLoader>.Instance.LoadFrom<Texture>("game", param.stringParameter);
					// If neither the loader nor fostEffects has the name, mainTexture stays null,
					// yet the overlay is still activated.
					if(fostEffect.mainTexture == null)
						fostEffect.mainTexture = FindTexture(param.stringParameter);
					fostEffect.gameObject.SetActive(true);			
				}			
			}	
		}	
		public void HideCutSceneFostEffect()
		{
			if (fostEffect == null)
				fostEffect = Find<UITexture>("CutSceneFostEffect");
		
			if(fostEffect != null)
			{
				if(fostEffect.gameObject.activeInHierarchy)
				{
					fostEffect.gameObject.SetActive(false);
				}			
			}	
		}
	
		public Texture FindTexture(string textrueName)
		{
			Texture value = null;		
		
			// A linear scan where the first texture whose name matches wins; the result is null if
			// none match.
			foreach (var obj in fostEffects)
			{
				if(obj.name == textrueName)
				{
					value = obj;
					break;			
				}						
			}		
			return value;
		}	
	}
}
