/*
 * Holds chosen bones at fixed local scales after each animation update. Attach subscribes to an
 * AnimationPlayer's OnUpdated, which fires from its LateUpdate after sampling, and resolves each
 * bone name to a transform under the player. Each callback then overwrites those transforms'
 * localScale, undoing any scale the clips applied.
 */
using System;
using UnityEngine;

public class AnimationScaleResetter : MonoBehaviour
{
	[Serializable]
	public class BoneReset
	{
		public string boneName;

		public Transform transform;

		public Vector3 localScale;
	}

	public BoneReset[] bones;

	private AnimationPlayer animationPlayer;

	public void Attach(AnimationPlayer animationPlayer)
	{
		this.animationPlayer = animationPlayer;
		this.animationPlayer.OnUpdated += HandleOnUpdated;
		ReconnectBones(animationPlayer.transform);
	}

	public void Detach()
	{
		animationPlayer.OnUpdated -= HandleOnUpdated;
	}

	private void HandleOnUpdated()
	{
		for (int i = 0; i < bones.Length; i++)
		{
			if (bones[i].transform != null)
			{
				// Bones whose names were not found stay null and are skipped.
				bones[i].transform.localScale = bones[i].localScale;
			}
		}
	}

	/// <summary>
	/// Depth-first search where the first match wins; returns null when nothing matches.
	/// </summary>
	private Transform FindTransform(Transform t, string name)
	{
		foreach (Transform child in t)
		{
			if (child.name == name)
			{
				return child;
			}
			Transform found = FindTransform(child, name);
			if (found != null)
			{
				return found;
			}
		}
		return null;
	}

	private void ReconnectBones(Transform transform)
	{
		for (int i = 0; i < bones.Length; i++)
		{
			bones[i].transform = FindTransform(transform, bones[i].boneName);
		}
	}
}
