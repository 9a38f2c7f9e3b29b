using UnityEngine;

namespace HRBall.Components
{
    /// <summary>
    /// Transform helpers for the card lists.
    /// </summary>
    public static class TransformExtensions
    {
        /// <summary>
        /// The names from the root down to t, joined by '/'.
        /// </summary>
        public static string GetFullPath(this Transform t)
        {
            return t.parent == null ? t.name : t.parent.GetFullPath() + "/" + t.name;
        }
    }
}
