using UnityEngine;

namespace VerletPhysics
{
	/// <summary>
	/// A distance constraint between two points. Each relaxation moves the points towards RestLength
	/// by Elasticity times the error (values above 1 over-relax, below 2 it still converges); a
	/// pinned point leaves the whole move to the other one.
	/// </summary>
	public class Spring
	{
		private Point a;
		private Point b;
		private float restLength;
		private float elasticity = 1f;

		public void SetPoints(Point a, Point b)
		{
			this.a = a;
			this.b = b;
		}

		/// <summary>
		/// The distance between the two points as they are now.
		/// </summary>
		internal float CurrentLength
		{
			get { return (b.Position - a.Position).magnitude; }
		}

		internal void Relax()
		{
			if (!a.Enabled && !b.Enabled)
			{
				return;
			}

			Vector3 delta = b.Position - a.Position;
			float length = delta.magnitude;
			if (length < Vector3.kEpsilon)
			{
				return;
			}

			// The share of delta that takes the length back to the rest length.
			Vector3 correction = delta * ((length - restLength) / length * elasticity);
			if (a.Enabled && b.Enabled)
			{
				a.Position += correction * 0.5f;
				b.Position -= correction * 0.5f;
			}
			else if (a.Enabled)
			{
				a.Position += correction;
			}
			else
			{
				b.Position -= correction;
			}
		}

		public float Elasticity
		{
			get { return elasticity; }
			set { elasticity = value; }
		}

		public float RestLength
		{
			get { return restLength; }
			set { restLength = value; }
		}
	}
}
