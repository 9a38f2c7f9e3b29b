/*
 * Chains IBallPath segments end to end so that they act as one path. Duration is the sum of all
 * segment durations, start values come from the first segment and end values come from the last.
 * With no segments, the vectors are zero and Collision is None.
 */
using System.Collections.Generic;
using UnityEngine;

namespace HRBall.Simulation
{
	public class MultiBallPath : IBallPath
	{
		protected List<IBallPath> paths = new List<IBallPath>();

		public MultiBallPath()
		{
		}

		public int Count => paths.Count;
		public BallCollision Collision => paths.Count == 0 ? BallCollision.None : paths[0].Collision;
		/// <summary>
		/// The segment's own fence time, offset by the durations of the segments before it.
		/// </summary>
		public float? OverFenceTime
		{
			get
			{
				float start = 0f;
				foreach (var path in paths)
				{
					if (path.OverFenceTime != null)
					{
						return start + path.OverFenceTime;
					}
					start += path.Duration;
				}

				return null;
			}
		}

		public float Duration
		{
			get
			{
				float total = 0f;
				paths.ForEach(p => total += p.Duration);
				return total;
			}
		}

		public Vector3 InitialVelocity => paths.Count != 0 ? paths[0].InitialVelocity : Vector3.zero;
		public Vector3 InitialPosition => paths.Count != 0 ? paths[0].InitialPosition : Vector3.zero;
		public Vector3 FinalVelocity => paths.Count != 0 ? paths[paths.Count - 1].FinalVelocity : Vector3.zero;
		public Vector3 FinalPosition => paths.Count != 0 ? paths[paths.Count - 1].FinalPosition : Vector3.zero;

		public void Add(IBallPath path)
		{
			paths.Add(path);
		}

		/// <summary>
		/// Subtracts durations in turn. Example: with segments of 2 s and 1 s, t=2.5 reads the
		/// second segment at 0.5, and a t past the total returns FinalPosition. At t=2 exactly, the
		/// first segment is used.
		/// </summary>
		public virtual Vector3 GetPositionAtTime(float t)
		{
			foreach (var path in paths)
			{
				var duration = path.Duration;
				if (duration >= t)
				{
					return path.GetPositionAtTime(t);
				}
				else
				{
					t -= duration;
				}
			}

			return FinalPosition;
		}
	}
}
