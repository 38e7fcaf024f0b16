/*
 * Music and sound on/off flags, each saved under its own JSON key and raising its own event
 * whenever it is set, even to an unchanged value.
 */
using System;

public class SettingsValues
{
    bool musicEnabled;
    bool soundsEnabled;

    /// <summary>
    /// Both start true; nothing can be subscribed yet, so no event fires here.
    /// </summary>
    public SettingsValues()
    {
        SoundsEnabled = true;
        MusicEnabled = true;
    }

    [JsonSerializable("music")]
    public bool MusicEnabled
    {
        get
        {
            return musicEnabled;
        }
        set
        {
            musicEnabled = value;

            if (MusicEnabledChanged != null)
                MusicEnabledChanged(this);
        }
    }

    [JsonSerializable("sound")]
    public bool SoundsEnabled
    {
        get
        {
            return soundsEnabled;
        }
        set
        {
            soundsEnabled = value;

            if (SoundsEnabledChanged != null)
                SoundsEnabledChanged(this);
        }
    }

    public event Action<SettingsValues> MusicEnabledChanged;
    public event Action<SettingsValues> SoundsEnabledChanged;
}
