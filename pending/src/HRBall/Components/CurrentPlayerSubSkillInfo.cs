using UnityEngine;

namespace HRBall.Components
{
	public class CurrentPlayerSubSkillInfo : MonoBehaviour
	{
	}
}
