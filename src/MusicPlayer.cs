using UnityEngine;

/// <summary>
/// Plays the looping music of the menu or of a run on a source of its own. A clip that is already
/// playing goes on instead of starting over; the music setting mutes it, and an ad pauses it.
/// </summary>
public class MusicPlayer : MonoBehaviour
{
	AudioSource source;
	bool paused;

	public AudioClip CurrentClip
	{
		get { return source != null ? source.clip : null; }
	}

	public bool IsPlaying
	{
		get { return source != null && source.isPlaying; }
	}

	void Awake()
	{
		source = gameObject.AddComponent<AudioSource>();
		source.loop = true;
	}

	/// <summary>
	/// As a source that plays on awake, the music starts again when its object comes back (the
	/// loader hides the game for a moment after the intro has started it).
	/// </summary>
	void OnEnable()
	{
		if (source != null && source.clip != null && !paused)
		{
			source.Play();
		}
	}

	public void StartMenu(MusicDatabase music, string characterName)
	{
		Play(music.GetMenuMusic(characterName));
	}

	public void StartGame(MusicDatabase music)
	{
		Play(music.game);
	}

	public void Pause()
	{
		paused = true;
		source.Pause();
	}

	public void Resume()
	{
		paused = false;
		if (source.clip != null)
		{
			source.Play();
		}
	}

	void Play(AudioClip clip)
	{
		if (source.clip == clip && source.isPlaying)
		{
			return;
		}

		source.Stop();
		source.clip = clip;
		if (!paused && clip != null)
		{
			source.Play();
		}
	}

	void Update()
	{
		// The music toggle of the settings mutes the music without stopping it.
		UserSettingsManager settings = GameDirector.StaticUserSettings;
		source.mute = settings != null && !settings.Settings.MusicEnabled;
	}
}
