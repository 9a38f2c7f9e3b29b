using UnityEngine;

namespace HRBall.Components
{
	public class ChangeSubSkillControl : MonoBehaviour
	{
	}
}
