// Stands in for UnityEngine.AnimationState's blend members (enabled, weight), which CardOpenAniController sets
// to sample a clip's last frame.
namespace UnityEngine
{
	public partial class AnimationState
	{
		public bool enabled { get; set; }
		public float weight { get; set; }
	}
}
