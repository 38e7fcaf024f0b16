// Stand-in for Unity's Touch: one finger on the screen in the current frame (see Input).
namespace UnityEngine
{
	public struct Touch
	{
		internal int m_FingerId;
		internal Vector2 m_Position;
		internal Vector2 m_PositionDelta;
		internal TouchPhase m_Phase;

		public int fingerId
		{
			get { return m_FingerId; }
		}

		public Vector2 position
		{
			get { return m_Position; }
		}

		public Vector2 deltaPosition
		{
			get { return m_PositionDelta; }
		}

		public float deltaTime
		{
			get { return Time.deltaTime; }
		}

		public int tapCount
		{
			get { return 1; }
		}

		public TouchPhase phase
		{
			get { return m_Phase; }
		}
	}
}
