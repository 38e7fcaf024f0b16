using UnityEngine;
using Xunit;

// The engine math the game's motion, camera and layout rest on.
public class MathTests
{
	static void Near(Vector3 expected, Vector3 actual)
	{
		Assert.True((expected - actual).magnitude < 1e-4f, "expected " + expected.ToString("F4") + " got " + actual.ToString("F4"));
	}

	[Fact]
	public void EulerRotatesZThenXThenYAndLookRotationFacesItsTarget()
	{
		Near(Vector3.right, Quaternion.Euler(0f, 90f, 0f) * Vector3.forward);
		Near(Vector3.down, Quaternion.Euler(90f, 0f, 0f) * Vector3.forward);
		// Z first turns up to left, then Y turns left to forward.
		Near(Vector3.forward, Quaternion.Euler(0f, 90f, 90f) * Vector3.up);
		Near(new Vector3(30f, 45f, 60f), Quaternion.Euler(30f, 45f, 60f).eulerAngles);

		Vector3 target = new Vector3(3f, -1f, 2f);
		Quaternion look = Quaternion.LookRotation(target);
		Near(target.normalized, look * Vector3.forward);
		Assert.True((look * Vector3.up).y > 0f);
		Near(Vector3.forward, Quaternion.Inverse(look) * (look * Vector3.forward));
	}

	[Fact]
	public void TrsScalesRotatesThenMovesAndItsInverseUndoesIt()
	{
		Matrix4x4 m = Matrix4x4.TRS(new Vector3(1f, 2f, 3f), Quaternion.Euler(0f, 90f, 0f), new Vector3(2f, 2f, 2f));
		Near(new Vector3(3f, 2f, 3f), m.MultiplyPoint3x4(Vector3.forward));
		Near(new Vector3(2f, 0f, 0f), m.MultiplyVector(Vector3.forward));

		Vector3 p = new Vector3(0.5f, -1f, 7f);
		Near(p, m.inverse.MultiplyPoint(m.MultiplyPoint(p)));
	}

	[Fact]
	public void CurveFollowsTangentsBetweenKeysAndHoldsEndsOutside()
	{
		AnimationCurve ease = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);
		Assert.Equal(0.15625f, ease.Evaluate(0.25f), 4);
		Assert.Equal(0.5f, ease.Evaluate(0.5f), 4);
		Assert.Equal(0f, ease.Evaluate(-3f));
		Assert.Equal(1f, ease.Evaluate(5f));

		AnimationCurve linear = AnimationCurve.Linear(0f, 0f, 2f, 4f);
		Assert.Equal(1f, linear.Evaluate(0.5f), 4);
	}

	[Fact]
	public void RandomRepeatsForASeedAndIntRangeExcludesMax()
	{
		UnityEngine.Random.seed = 1234;
		float first = UnityEngine.Random.value;
		int second = UnityEngine.Random.Range(0, 1000);
		UnityEngine.Random.seed = 1234;
		Assert.Equal(first, UnityEngine.Random.value);
		Assert.Equal(second, UnityEngine.Random.Range(0, 1000));

		bool[] seen = new bool[3];
		for (int i = 0; i < 300; i++)
		{
			seen[UnityEngine.Random.Range(0, 3)] = true;
		}
		Assert.True(seen[0] && seen[1] && seen[2]);
		Assert.Equal(5, UnityEngine.Random.Range(5, 5));
	}

	[Fact]
	public void BoundsEncapsulateGrowsToHoldThePoint()
	{
		Bounds b = new Bounds(Vector3.zero, new Vector3(2f, 2f, 2f));
		b.Encapsulate(new Vector3(3f, 0f, -2f));
		Near(new Vector3(-1f, -1f, -2f), b.min);
		Near(new Vector3(3f, 1f, 1f), b.max);
		Near(new Vector3(1f, 0f, -0.5f), b.center);
		Assert.True(b.Contains(new Vector3(2.5f, 0.5f, -1.5f)));
	}
}
