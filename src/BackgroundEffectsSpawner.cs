using UnityEngine;

/// <summary>
/// The theme's background effects (birds, leaves, snow): particle systems under this object that
/// play while the theme is loaded and are carried along with the camera at the height of the
/// level.
/// </summary>
public class BackgroundEffectsSpawner : MonoBehaviour
{
	private ParticleSystem[] effects;

	public void Initialize(Game game)
	{
		effects = GetComponentsInChildren<ParticleSystem>();

		for (int i = 0; i < effects.Length; i++)
			effects[i].Play();
	}

	public void Deinitialize()
	{
		if (effects != null)
		{
			for (int i = 0; i < effects.Length; i++)
				effects[i].Stop();
		}

		effects = null;
	}

	/// <summary>
	/// Moves the spawn area so it begins at x and y, keeping its depth.
	/// </summary>
	public void SetPosition(float x, float y)
	{
		transform.position = new Vector3(x, y, transform.position.z);
	}
}
