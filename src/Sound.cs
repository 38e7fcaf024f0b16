/*
 * Plays one clip picked at random by weight, each on a new GameObject with its own AudioSource
 * that Play returns. Non-looping sources destroy themselves after the clip's length adjusted for
 * pitch. Looping ones stay until the caller removes them.
 */
using System.Collections.Generic;

using UnityEngine;

public class Sound : MonoBehaviour
{
    [System.Serializable]
    public class SoundData
    {
        [SerializeField]
        public AudioClip Clip;
        [SerializeField]
        public bool Loop;
        [SerializeField]
        public float Volume = 1;
        [SerializeField]
        public float Probability = 1;
    }

    public List<SoundData> Sounds = new List<SoundData>();

    SoundData FindSound()
    {
        if (Sounds == null)
        {
            return null;
        }

        if (Sounds.Count == 0)
        {
            return null;
        }

        // set maxValue to max probability
        float maxValue = 0;
        // Weights need not sum to 1. Example: weights 1 and 3 give maxValue 4, so r in [0,1) picks
        // the first sound and r in [1,4) the second.
        foreach (SoundData s in Sounds)
        {
            maxValue += s.Probability;
        }

        // get random number
        float r = Random.value * maxValue;

        // based on random number, get sound we want to play
        float checksum = 0;

        foreach (SoundData s in Sounds)
        {
            if (r >= checksum && r < (checksum + s.Probability))
            {
                return s;
            }
            else
            {
                checksum += s.Probability;
            }
        }

        // Reached when r equals maxValue, which can happen because Random.value can return 1.
        return Sounds[Sounds.Count - 1];
    }

    public AudioSource Play()
    {
        return Play(1);
    }

    public AudioSource Play(float pitch)
    {
        SoundData data = FindSound();

        if (data == null)
        {
            return null;
        }

        GameObject soundObject = new GameObject();
        AudioSource source = soundObject.AddComponent<AudioSource>();
        source.clip = data.Clip;
        source.volume = data.Volume;
        source.pitch = pitch;
        source.loop = data.Loop;

        // With sounds disabled, the source is still built and returned, just not started.
        if (GameDirector.StaticUserSettings.Settings.SoundsEnabled)
        {
            source.Play();
        }

        if (!data.Loop)
        {
            // The lifetime is length divided by pitch, so a 2-second clip at pitch 2 is removed
            // after 1 second.
            Destroy(soundObject, data.Clip.length / pitch);
        }

        return source;
    }
}
