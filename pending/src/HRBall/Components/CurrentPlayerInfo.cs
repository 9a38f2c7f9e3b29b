using UnityEngine;

namespace HRBall.Components
{
	public class CurrentPlayerInfo : MonoBehaviour
	{
	}
}
