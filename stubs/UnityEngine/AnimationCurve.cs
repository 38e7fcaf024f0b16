// Stand-in for Unity's AnimationCurve: keys joined by cubic Hermite segments shaped by the keys'
// tangents; before the first key and after the last the curve holds the end values.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	[Serializable]
	public class AnimationCurve
	{
		private Keyframe[] m_Keys;

		public AnimationCurve(params Keyframe[] keys)
		{
			this.keys = keys;
		}

		public AnimationCurve()
		{
			m_Keys = new Keyframe[0];
		}

		public Keyframe[] keys
		{
			get { return (Keyframe[])m_Keys.Clone(); }
			set
			{
				List<Keyframe> sorted = new List<Keyframe>(value ?? new Keyframe[0]);
				// Stable sort by time, so keys given in order stay in order.
				for (int i = 1; i < sorted.Count; i++)
				{
					Keyframe k = sorted[i];
					int j = i - 1;
					while (j >= 0 && sorted[j].time > k.time)
					{
						sorted[j + 1] = sorted[j];
						j--;
					}
					sorted[j + 1] = k;
				}
				m_Keys = sorted.ToArray();
			}
		}

		public float Evaluate(float time)
		{
			int n = m_Keys.Length;
			if (n == 0)
			{
				return 0f;
			}
			if (time <= m_Keys[0].time)
			{
				return m_Keys[0].value;
			}
			if (time >= m_Keys[n - 1].time)
			{
				return m_Keys[n - 1].value;
			}
			int i = 0;
			while (m_Keys[i + 1].time < time)
			{
				i++;
			}
			Keyframe a = m_Keys[i];
			Keyframe b = m_Keys[i + 1];
			float dt = b.time - a.time;
			if (dt <= 0f)
			{
				return b.value;
			}
			if (float.IsInfinity(a.outTangent) || float.IsInfinity(b.inTangent))
			{
				// A stepped key holds its value until the next one.
				return a.value;
			}
			float s = (time - a.time) / dt;
			float s2 = s * s;
			float s3 = s2 * s;
			float h00 = 2f * s3 - 3f * s2 + 1f;
			float h10 = s3 - 2f * s2 + s;
			float h01 = -2f * s3 + 3f * s2;
			float h11 = s3 - s2;
			return h00 * a.value + h10 * dt * a.outTangent + h01 * b.value + h11 * dt * b.inTangent;
		}

		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			float slope = (timeEnd == timeStart) ? 0f : (valueEnd - valueStart) / (timeEnd - timeStart);
			return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, slope), new Keyframe(timeEnd, valueEnd, slope, 0f));
		}

		public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, 0f), new Keyframe(timeEnd, valueEnd, 0f, 0f));
		}
	}
}
