using UnityEngine;

/// <summary>
/// A float curve of keys (Times, Values) read with linear interpolation between the two keys
/// around the time; before the first key it holds the first value, after the last the last one.
/// </summary>
[System.Serializable]
public class MegaFloatKeyControl : MegaControl
{
	public float[] Values;

	public override float GetFloat(float time)
	{
		if (Times == null || Values == null || Times.Length == 0)
			return 0.0f;

		if (Times.Length == 1 || time <= Times[0])
			return Values[0];

		if (time >= Times[Times.Length - 1])
			return Values[Times.Length - 1];

		int key = GetKey(time);
		lastkey = key;
		lasttime = time;

		float span = Times[key + 1] - Times[key];
		float t = span > 0.0f ? (time - Times[key]) / span : 0.0f;

		return Mathf.Lerp(Values[key], Values[key + 1], t);
	}
}
