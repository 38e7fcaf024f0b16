using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The AudioSources that pooled sounds share, each on its own child of one object kept across
/// scene loads. A higher priority wins: when every source is busy, the oldest source playing the
/// lowest priority is taken over if that priority is not above the one asked for.
/// </summary>
public static class AudioPool
{
	private const int MAX_SOURCES = 16;

	private static GameObject root;
	// Ordered from the longest-held source to the one handed out last.
	private static List<AudioSource> sources = new List<AudioSource>();
	private static List<int> priorities = new List<int>();

	/// <summary>
	/// Returns a source for a sound of the given priority, or null when every source is busy with
	/// a higher priority or a loop.
	/// </summary>
	public static AudioSource GetAudioSource(int priority)
	{
		if (root == null)
		{
			root = new GameObject("AudioPool");
			Object.DontDestroyOnLoad(root);
			sources.Clear();
			priorities.Clear();
		}

		for (int i = sources.Count - 1; i >= 0; i--)
		{
			// Looping sources are destroyed by SoundDatabase.RemoveLoopingSound, which drops them here.
			if (sources[i] == null)
			{
				sources.RemoveAt(i);
				priorities.RemoveAt(i);
			}
		}

		int found = -1;
		for (int i = 0; i < sources.Count && found < 0; i++)
		{
			// A paused loop is not playing yet still held by SoundDatabase.
			if (!sources[i].isPlaying && !sources[i].loop)
			{
				found = i;
			}
		}

		if (found < 0 && sources.Count < MAX_SOURCES)
		{
			GameObject go = new GameObject("AudioPoolSource");
			go.transform.parent = root.transform;
			sources.Add(go.AddComponent<AudioSource>());
			priorities.Add(priority);
			found = sources.Count - 1;
		}

		if (found < 0)
		{
			for (int i = 0; i < sources.Count; i++)
			{
				if (!sources[i].loop && priorities[i] <= priority && (found < 0 || priorities[i] < priorities[found]))
				{
					found = i;
				}
			}
			if (found < 0)
			{
				return null;
			}
			sources[found].Stop();
		}

		AudioSource source = sources[found];
		sources.RemoveAt(found);
		priorities.RemoveAt(found);
		sources.Add(source);
		priorities.Add(priority);
		return source;
	}
}
