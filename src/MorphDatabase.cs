using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The morph animations of a character: per file, one keyed float curve per morph channel, read by
/// AnimationPlayer at the animation's time (25 frames a second).
/// </summary>
public class MorphDatabase : MonoBehaviour
{
	[Serializable]
	public class MorphFile
	{
		public string name;
		public List<MegaFloatKeyControl> channelAnimations = new List<MegaFloatKeyControl>();
	}
}
