using System;
using System.IO;
using UnityEngine;
using Xunit;

// The Verlet rope under the helicopter's claw.
public class VerletTests
{
	// The centre of each ring of the rope's tube is one of its points.
	static Vector3[] RopePoints(Rope rope)
	{
		Vector3[] vertices = rope.GetComponent<MeshFilter>().sharedMesh.vertices;
		Vector3[] points = new Vector3[vertices.Length / 3];
		for (int i = 0; i < points.Length; i++)
		{
			points[i] = rope.transform.TransformPoint((vertices[i * 3] + vertices[i * 3 + 1] + vertices[i * 3 + 2]) / 3f);
		}
		return points;
	}

	[Fact]
	public void RopeHangingBetweenTwoPointsComesToRestBelowThemWithItsSegmentLengthsKept()
	{
		string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		Directory.CreateDirectory(dir);
		Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", dir);
		Player.Reset();

		GameObject go = new GameObject("Rope");
		go.AddComponent<MeshFilter>();
		Rope rope = go.AddComponent<Rope>();
		// Ten segments of 0.95 * 0.2 each; the end then moves in, as the claw's anchor does, so
		// 1.9 of rope hangs between ends 1.2 apart.
		rope.Initialize(new Vector3(-1f, 2f, 0f), new Vector3(1f, 2f, 0f));
		rope.End = new Vector3(0.2f, 2f, 0f);

		Player.Run(20f);
		Vector3[] before = RopePoints(rope);
		Player.Frame();
		Vector3[] points = RopePoints(rope);

		Assert.Equal(11, points.Length);
		Assert.True((points[0] - new Vector3(-1f, 2f, 0f)).magnitude < 1e-3f);
		Assert.True((points[10] - new Vector3(0.2f, 2f, 0f)).magnitude < 1e-3f);
		Assert.True(points[5].y < 1.5f, "middle at " + points[5]);
		for (int i = 0; i < points.Length; i++)
		{
			Assert.True((points[i] - before[i]).magnitude < 1e-3f, "point " + i + " still moves");
			Assert.True(i == 0 || i == 10 || points[i].y < 2f, "point " + i + " at " + points[i]);
			if (i > 0)
			{
				float length = (points[i] - points[i - 1]).magnitude;
				Assert.True(Math.Abs(length - 0.19f) < 0.19f * 0.05f, "segment " + i + " is " + length);
			}
		}
	}
}
