using System.Collections.Generic;
using UnityEngine;

namespace VerletPhysics
{
	/// <summary>
	/// Verlet integration of points under gravity (down the y axis), with the springs between them
	/// relaxed as distance constraints a number of times per step.
	/// </summary>
	public class Simulation
	{
		private List<Point> points = new List<Point>();
		private List<Spring> springs = new List<Spring>();

		public void AddPoint(Point point)
		{
			points.Add(point);
		}

		/// <summary>
		/// The spring's rest length becomes the distance of its points now; set it after this call
		/// to change it.
		/// </summary>
		public void AddSpring(Spring spring)
		{
			spring.RestLength = spring.CurrentLength;
			springs.Add(spring);
		}

		public void Clear()
		{
			points.Clear();
			springs.Clear();
		}

		/// <summary>
		/// One step of timeStep seconds. Damping is the share of its last step a point keeps (1 keeps
		/// all of it, 0 none); more iterations hold the springs closer to their rest lengths.
		/// </summary>
		public void Simulate(float timeStep, float gravity, int iterations, float damping)
		{
			Vector3 acceleration = new Vector3(0f, -gravity, 0f);
			for (int i = 0; i < points.Count; i++)
			{
				points[i].Integrate(acceleration, timeStep, damping);
			}

			for (int iteration = 0; iteration < iterations; iteration++)
			{
				for (int i = 0; i < springs.Count; i++)
				{
					springs[i].Relax();
				}
			}
		}
	}
}
