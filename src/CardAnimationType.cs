using UnityEngine;

/// <summary>
/// A card reveal effect under CardOpenAniController's "AnimationType": Init keeps the controller and the drawn
/// players, PlayAnimation plays the effect's animation, whose last event (OnFinishAnimation) reveals the cards;
/// Skip reveals them at once. CardAnimationType1 to 3 are the effect's three prefabs.
/// </summary>
public class CardAnimationType : MonoBehaviour
{
	CardOpenAniController controller;
	CardOpenAniController.AnimationPlayersData animationData;

	public void Init(CardOpenAniController controller, CardOpenAniController.AnimationPlayersData animationData)
	{
		this.controller = controller;
		this.animationData = animationData;
	}

	public void PlayAnimation()
	{
		GetComponent<Animation>().Play();
	}

	public void Skip()
	{
		controller.SkipNShowFinishEffect(controller.gameObject, animationData);
	}

	private void OnFinishAnimation()
	{
		Skip();
	}
}

public class CardAnimationType1 : CardAnimationType { }

public class CardAnimationType2 : CardAnimationType { }

public class CardAnimationType3 : CardAnimationType { }
