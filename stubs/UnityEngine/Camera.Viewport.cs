// Stands in for UnityEngine.Camera.ViewportToWorldPoint (the inverse of WorldToViewportPoint in Components.cs).
namespace UnityEngine
{
	public partial class Camera
	{
		/// <summary>A viewport point (0..1, z = distance from the camera) as a world point.</summary>
		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float z = position.z;
			if (orthographic)
				return transform.TransformPoint(new Vector3((position.x - 0.5f) * 2f * orthographicSize * aspect, (position.y - 0.5f) * 2f * orthographicSize, z));
			float h = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * z;
			return transform.TransformPoint(new Vector3((position.x - 0.5f) * 2f * h * aspect, (position.y - 0.5f) * 2f * h, z));
		}
	}
}
