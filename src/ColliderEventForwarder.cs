using UnityEngine;

/// <summary>
/// Put on a trigger collider: passes its trigger contacts on to the named handlers of the
/// receiver (an element's Enter, Exit or PlayerHitTrigger), as the element's prefab registers
/// them. An empty name forwards nothing.
/// </summary>
public class ColliderEventForwarder : MonoBehaviour
{
	public GameObject receiver;
	public string triggerEnter;
	public string triggerExit;

	private void OnTriggerEnter(Collider collider)
	{
		if (!string.IsNullOrEmpty(triggerEnter))
			receiver.SendMessage(triggerEnter, collider, SendMessageOptions.DontRequireReceiver);
	}

	private void OnTriggerExit(Collider collider)
	{
		if (!string.IsNullOrEmpty(triggerExit))
			receiver.SendMessage(triggerExit, collider, SendMessageOptions.DontRequireReceiver);
	}
}
