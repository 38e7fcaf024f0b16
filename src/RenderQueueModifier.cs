/*
 * Every frame, puts the shared materials of all child renderers one queue ahead of, behind, or
 * level with a widget's draw call, writing only when the computed queue changes.
 */
using UnityEngine;

[ExecuteInEditMode]
public class RenderQueueModifier : MonoBehaviour {

	public enum QueuePosition { Back, Front, Equal }
	
	[SerializeField] UIWidget m_target;
	
	int m_last_queue;

	Renderer[] m_renderers;
    
	[SerializeField] QueuePosition m_type = QueuePosition.Front;

	void Awake ()
	{
		// Collected once, inactive children included; renderers added later are not updated.
		m_renderers = GetComponentsInChildren<Renderer> (true);
	}

	void OnEnable ()
	{
		// Resets the cache on enable, so the next Update writes the queue again unless it computes
		// 0.
		m_last_queue = 0;
	}
	
	// Update is called once per frame
	void Update () {
		if (m_target != null && m_target.drawCall != null) {
			int new_queue = m_target.drawCall.renderQueue;
			if (m_type != QueuePosition.Equal) {
				new_queue += (m_type == QueuePosition.Front) ? 1 : -1;
			}

			if (m_last_queue != new_queue) {
				foreach (Renderer renderer in m_renderers) {
					renderer.sharedMaterial.renderQueue = new_queue;
				}

				m_last_queue = new_queue;
			}
		}
	}
}
