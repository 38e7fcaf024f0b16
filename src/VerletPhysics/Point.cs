using UnityEngine;

namespace VerletPhysics
{
	/// <summary>
	/// A mass point of the Verlet simulation. Its velocity is the step from the previous position to
	/// the current one, so Move places it at rest while setting Position keeps the old step.
	/// </summary>
	public class Point
	{
		private Vector3 position;
		private Vector3 previousPosition;
		private bool enabled = true;

		/// <summary>
		/// Puts the point at a position with no velocity.
		/// </summary>
		public void Move(Vector3 newPosition)
		{
			position = newPosition;
			previousPosition = newPosition;
		}

		/// <summary>
		/// One Verlet step: the point keeps damping times its last step and gains the acceleration
		/// over the time step squared. Disabled points stay where they are put.
		/// </summary>
		internal void Integrate(Vector3 acceleration, float timeStep, float damping)
		{
			if (!enabled)
			{
				return;
			}

			Vector3 velocity = (position - previousPosition) * damping;
			previousPosition = position;
			position += velocity + acceleration * (timeStep * timeStep);
		}

		/// <summary>
		/// Disabled points are pinned: the simulation neither integrates nor pulls them.
		/// </summary>
		public bool Enabled
		{
			get { return enabled; }
			set { enabled = value; }
		}

		public Vector3 Position
		{
			get { return position; }
			set { position = value; }
		}
	}
}
