using UnityEngine;

/// <summary>
/// Shrinks a button a little while it is held and eases it back when released. Turned off while
/// menus fade, which puts the button back at its own scale.
/// </summary>
public class ButtonAnimationHandler : MonoBehaviour
{
	public float pressedScale = 0.9f;

	public float speed = 15f;

	private Vector3 sourceScale;

	private bool pressed;

	private void Awake()
	{
		sourceScale = transform.localScale;
	}

	private void OnDisable()
	{
		pressed = false;
		transform.localScale = sourceScale;
	}

	private void OnPress(bool isPressed)
	{
		pressed = isPressed && enabled;
	}

	private void Update()
	{
		Vector3 target = pressed ? sourceScale * pressedScale : sourceScale;
		transform.localScale = Vector3.Lerp(transform.localScale, target, Mathf.Clamp01(speed * Time.deltaTime));
	}
}
