// Stand-in for Unity's Behaviour: a component that can be enabled and disabled; a script gets
// OnEnable/OnDisable when that changes on an active object.
namespace UnityEngine
{
	public class Behaviour : Component
	{
		internal bool m_Enabled = true;
		internal bool m_Awoken;
		internal bool m_Started;
		internal bool m_EnabledActive;

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value)
				{
					return;
				}
				m_Enabled = value;
				if (m_GameObject != null && !m_GameObject.m_IsAsset)
				{
					Player.UpdateEnabled(this);
				}
			}
		}
	}
}
