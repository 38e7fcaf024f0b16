/*
 * Maps a time onto the key interval of an ascending Times array, for subclasses that override
 * GetFloat and GetVector3.
 */
using UnityEngine;

[System.Serializable]
public class MegaControl
{
	public float[]		Times;
	[HideInInspector]
	public int			lastkey = 0;
	[HideInInspector]
	public float		lasttime = 0.0f;

	public virtual float GetFloat(float time)					{ return 0.0f; }
	public virtual Vector3 GetVector3(float time)				{ return new Vector3(); }

	int BinSearch(float t, int low, int high)
	{
		int mid = 0;
		while ((high - low) > 1)
		{
			mid = (high + low) / 2;
			if (t < Times[mid])
				high = mid;
			else
			{
				if (t <= Times[mid+1])
					return mid;
				else
					low = mid;
			}
		}
		return mid;
	}

	/// <summary>
	/// Returns i with Times[i] ≤ t ≤ Times[i+1], clamped to 0 and Length-2. For example, with Times
	/// {0,1,2,3}, t 1.5 binary-searches to 1.
	/// </summary>
	public int GetKey(float t)
	{
		if (t <= Times[1])
			return 0;
		if (t >= Times[Times.Length-1])
			return Times.Length-2;

		int key = lastkey;
		if (t >= Times[key])
		{
			if (t < Times[key+1])
				return key;
		}
		return BinSearch(t, -1, Times.Length-1);
	}
}
