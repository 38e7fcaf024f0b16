/*
 * Each frame copies a render queue from a widget's draw call or from another mesh's shared
 * material onto this object's own material, shifted by one for Front or Back and left as is for
 * Equal.
 */
using UnityEngine;

[ExecuteInEditMode]
public class AdjustRenderQ : MonoBehaviour {

	public enum QueuePosition { Back, Front, Equal }

	[SerializeField] UIWidget ui_target;
	[SerializeField] MeshRenderer mesh_target;
	MeshRenderer _mat;

	[SerializeField] QueuePosition m_type = QueuePosition.Front;
	
	// Use this for initialization
	void Start () {
		_mat = transform.GetComponent<MeshRenderer>();
	}
	
	// Update is called once per frame
	void Update () {

		int t_new_queue = 0;
		if (ui_target != null && ui_target.drawCall != null) {
			t_new_queue = ui_target.drawCall.renderQueue;
			if (m_type != QueuePosition.Equal) {
				t_new_queue += (m_type == QueuePosition.Front) ? 1 : -1;
			}
		}
		
		// The mesh target is checked after the widget, so when both are set its queue overrides
		// the widget's.
		if (mesh_target != null) {
			t_new_queue = mesh_target.sharedMaterial.renderQueue;
			if (m_type != QueuePosition.Equal) {
				t_new_queue += (m_type == QueuePosition.Front) ? 1 : -1;
			}
		}
		_mat.sharedMaterial.renderQueue = t_new_queue;
	}
}
