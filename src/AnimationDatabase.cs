using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A set of animations (menu or game) of a character type, attached to the character's Animation
/// as clips named after the entries.
/// </summary>
public class AnimationDatabase : MonoBehaviour
{
	[Serializable]
	public class AnimationEntry
	{
		public string name;
		public AnimationClip clip;
		public WrapMode wrapMode = WrapMode.Once;
		public float blendDuration = 0.2f;
		public MorphDatabase.MorphFile morphFile;
		public MorphDatabase.MorphFile[] additionalMorphFiles;
		public int morphStartFrame;
		public int morphEndFrame;
	}

	public List<AnimationEntry> animations = new List<AnimationEntry>();

	public AnimationEntry GetAnimation(string animName)
	{
		for (int i = 0; i < animations.Count; i++)
		{
			if (animations[i].name == animName)
				return animations[i];
		}

		return null;
	}

	/// <summary>
	/// Adds each entry's clip to the animation under the entry's name, with the entry's wrap mode.
	/// </summary>
	public void AttachToAnimation(Animation animation)
	{
		for (int i = 0; i < animations.Count; i++)
		{
			AnimationEntry entry = animations[i];

			if (entry.clip == null)
				continue;

			entry.clip.wrapMode = entry.wrapMode;
			animation.AddClip(entry.clip, entry.name);
			animation[entry.name].wrapMode = entry.wrapMode;
		}
	}

	public void DetachFromAnimation(Animation animation)
	{
		for (int i = 0; i < animations.Count; i++)
		{
			if (animations[i].clip != null)
				animation.RemoveClip(animations[i].name);
		}
	}
}
