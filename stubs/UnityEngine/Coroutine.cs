// Stand-in for Unity's Coroutine and the yield instructions the scripts return from coroutines
// (YieldInstruction, WaitForSeconds, WaitForEndOfFrame, WaitForFixedUpdate, AsyncOperation).
// UnityEngine.Player resumes them each frame.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		internal bool m_Done;
		internal object m_Waiting;
		internal double m_ResumeAt;
		internal int m_YieldFrame;
		internal long m_YieldStamp;
		internal List<Coroutine> m_Waiters = new List<Coroutine>();

		internal Coroutine()
		{
		}
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;

		public WaitForSeconds(float seconds)
		{
			m_Seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}

	// Work the stand-in does at once, so an operation is done when it is handed out.
	public class AsyncOperation : YieldInstruction
	{
		internal bool m_IsDone = true;

		public bool isDone
		{
			get { return m_IsDone; }
		}
	}
}
