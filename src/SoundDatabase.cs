/*
 * Holds inspector-assigned sound definitions grouped by game area and plays them through
 * SoundDefinition, which picks a weighted variant, applies a per-definition cooldown, and gets an
 * AudioSource from AudioPool or builds a new one. Sources that end up looping go into a static
 * list owned by SoundDatabase. Initialize must run first, because it creates that list and
 * subscribes to the game's pause event. On each pause change, every tracked source is paused or
 * played again, and callers end a loop with RemoveLoopingSound, which also destroys its object.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SoundDatabase : MonoBehaviour
{
    [GUIHeader("Helicopter")]
    public SoundDefinition heliEscape;
    public SoundDefinition heliEnter;
    public SoundDefinition heliExit;
    public SoundDefinition heliCatch;
    public SoundDefinition heliShout;
    public SoundDefinition heliRotor;
    public SoundDefinition heliStart;

    [GUIHeader("Collectables")]
    public SoundDefinition coin;
    public SoundDefinition coinStreak;
    public SoundDefinition superSkateLetterPickup;

    [GUIHeader("Powerups")]
    public SoundDefinition powerupRocketCollect;
    public SoundDefinition powerupRocketLoop;
    public SoundDefinition powerupShieldCollect;
    public SoundDefinition powerupScoredoublerCollect;
    public SoundDefinition powerupMagnetCollect;
    public SoundDefinition powerupRainbowCollect;
    public SoundDefinition powerupFinished;
    public SoundDefinition boostFinalBlast;
    public SoundDefinition boostShield;
    public SoundDefinition boostHeadstart;
    
    [GUIHeader("Environment")]
    public SoundDefinition airplane;
    public SoundDefinition birds;
    public SoundDefinition glassBreak;

    [GUIHeader("Enemies")]
    public SoundDefinition missileWarning;
    public SoundDefinition missileEnter;
    public SoundDefinition missileExplode;
    public SoundDefinition cameraActivate;
    public SoundDefinition cameraDestroyed;
    public SoundDefinition collideWithHuman;
    public SoundDefinition swatDown;
    public SoundDefinition poolSplash;
    public SoundDefinition collideCardBoard;
    public SoundDefinition wallHit;
    public SoundDefinition enemyPuff;
    public SoundDefinition hitCone;

    [GUIHeader("Character")]
    public SoundDefinition boyYell;
    public SoundDefinition boyUgh;
    public SoundDefinition boyTrick;
    public SoundDefinition girlYell;
    public SoundDefinition girlUgh;
    public SoundDefinition girlTrick;
    public SoundDefinition barryYell;
    public SoundDefinition barryUgh;
    public SoundDefinition barryTrick;
    public SoundDefinition christyYell;
    public SoundDefinition christyUgh;
    public SoundDefinition christyTrick;
    public SoundDefinition pepeYell;
    public SoundDefinition pepeUgh;
    public SoundDefinition pepeTrick;
    public SoundDefinition kuroYell;
    public SoundDefinition kuroUgh;
    public SoundDefinition kuroTrick;
    public SoundDefinition laraYell;
    public SoundDefinition laraUgh;
    public SoundDefinition laraTrick;
    public SoundDefinition characterJump;
    public SoundDefinition characterJumpLand;
    public SoundDefinition characterDoubleJump;
    public SoundDefinition characterGrind;
    public SoundDefinition characterHighFive;
    public SoundDefinition characterSuperSkateActivated;
    public SoundDefinition characterAlleyLand;
    public SoundDefinition characterMenuRun;

    [GUIHeader("Pets")]
    public SoundDefinition petDogMenu;
    public SoundDefinition petDogBark;
    public SoundDefinition petRacoonMenu;
    public SoundDefinition petParrotMenu;
    public SoundDefinition petParrotSwoop;

    [GUIHeader("UI")]
    public SoundDefinition buttonClick;
    public SoundDefinition selectionArrowButtonClick;
    public SoundDefinition freeButtonClick;
    public SoundDefinition purchaseButtonClick;
    public SoundDefinition tabButtonClick;
    public SoundDefinition playButtonClick;
    public SoundDefinition openGearLoop;
    public SoundDefinition openGearBox;
    public SoundDefinition levelUp;
    public SoundDefinition notification;
    public SoundDefinition menuCharacterRun;
    public SoundDefinition receiveLives;
    public SoundDefinition uiTransition;
    public SoundDefinition continueClicked;
    public SoundDefinition claimClicked;
    public SoundDefinition medalHit;
    public SoundDefinition openShopItem;
    public SoundDefinition bonusScoreAppear;
    public SoundDefinition bonusScoreImpact;
    public SoundDefinition spinWheelTick;

    [GUIHeader("Tutorial")]
    public SoundDefinition tutorialStepTick;
    public SoundDefinition tutorialStepComplete;
    public SoundDefinition tutorialStepFail;

    //looping sounds are tracked here so they can be paused and resumed with the game
    private static List<AudioSource> loopingSounds;

    /// <summary>
    /// Throws if called before Initialize has created the list, and adding the same source twice
    /// tracks it twice.
    /// </summary>
    public static void AddLoopingSound(AudioSource audioSource)
    {
        loopingSounds.Add(audioSource);
    }

    private void HandlePausedChanged(Game game)
    {
        // Sources whose objects were destroyed compare equal to null through Unity's overloaded
        // operator and are pruned here; stepping i back after RemoveAt keeps the following element
        // from being skipped.
        for(int i = 0; i < loopingSounds.Count; i++)
        {
            if(loopingSounds[i] == null)
            {
                loopingSounds.RemoveAt(i--);
                continue;
            }

            // One Paused value drives every source, so each change pauses or resumes all tracked
            // loops together.
            if(game.Paused)
            {
                loopingSounds[i].Pause();
            }
            else
            {
                loopingSounds[i].Play();
            }
        }
    }

    /// <summary>
    /// Each call replaces the static list, so loops tracked earlier drop out of pause handling, and
    /// each call adds another subscription on the given game.
    /// </summary>
    public void Initialize(Game game)
    {
        loopingSounds = new List<AudioSource>();
        game.PausedChanged += HandlePausedChanged;
    }

    /// <summary>
    /// Taking the source by ref lets this clear the caller's variable once its object is destroyed,
    /// so the caller is not left holding a destroyed source.
    /// </summary>
    public static void RemoveLoopingSound(ref AudioSource audioSource)
    {
        loopingSounds.Remove(audioSource);
        GameObject.Destroy(audioSource.gameObject);
        audioSource = null;
    }
}

/// <summary>
/// Serializable so Unity stores each definition inline on SoundDatabase; nextCooldown is per
/// instance, so every definition keeps its own cooldown.
/// </summary>
[Serializable]
public class SoundDefinition
{
    private const int MAX_POOL = 3;
    
    public Sound.SoundData sound;
    public List<Sound.SoundData> Additional = new List<Sound.SoundData>();
    /// <summary>
    /// Zero or less disables the cooldown; a positive value is the minimum number of seconds
    /// between starts.
    /// </summary>
    public float cooldownTime;
    public bool pooled = true;
    public int priority;
    private float nextCooldown = 0f;

    private static List<AudioSource> pool = new List<AudioSource>();

    /// <summary>
    /// Weighted pick: with sound.Probability 1 and Additional probabilities 1 and 2 the total is 4,
    /// so find below 1 returns sound, 1 to 2 returns the first extra, and 2 to 4 returns the
    /// second.
    /// </summary>
    private Sound.SoundData FindSound()
    {
        if(Additional == null || Additional.Count == 0)
        {
            return sound;
        }

        float chance = sound.Probability;
        for(int i = 0; i < Additional.Count; i++)
        {
            Sound.SoundData addSound = Additional[i];
            chance += addSound.Probability;
        }

        // Random.value can be exactly 1, which makes find equal to the total and misses every
        // range in the loop.
        float find = UnityEngine.Random.value * chance;
        if(find < sound.Probability)
        {
            return sound;
        }

        float runningChance = sound.Probability;
        for(int i = 0; i < Additional.Count; i++)
        {
            Sound.SoundData addSound = Additional[i];
            if(find >= runningChance && find < runningChance + addSound.Probability)
            {
                return addSound;
            }
            runningChance += addSound.Probability;
        }

        // Reached when find lands on the upper edge, so the last variant takes that case.
        return Additional[Additional.Count - 1];
    } 

    public AudioSource Play()
    {
        return Play(1f, false);
    }

    public AudioSource Play(bool forceLoop)
    {
        return Play(1f, forceLoop);
    }

    public AudioSource Play(float pitch, bool forceLoop)
    {
        // Returns null when sounds are turned off in user settings, and likewise when no variant
        // or clip is found or the cooldown is still running.
        if(!GameDirector.StaticUserSettings.Settings.SoundsEnabled)
        {
            return null;
        }

        Sound.SoundData playSound = FindSound();
        
        //sound will not be played
        if(playSound == null)
        {
            return null;
        }

        if(playSound.Clip == null)
        {
            return null;
        }

        if(cooldownTime > 0f)
        {
            // With cooldownTime 0.5 and a start at 10 seconds, nextCooldown becomes 10.5, and a
            // call at 10.3 returns null without playing.
            float nextTime = nextCooldown - Time.timeSinceLevelLoad;
            if(nextTime > 0f)
            {
                return null;
            }
            nextCooldown = Time.timeSinceLevelLoad + cooldownTime;
        }

        AudioSource audioSource = null;
        if(pooled)
        {
            // A null result skips the setup block below.
            audioSource = AudioPool.GetAudioSource(priority);
        }
        else
        {
            // A non-pooled source lives on a new GameObject, which the timed Destroy below removes
            // unless the sound loops.
            audioSource = new GameObject().AddComponent<AudioSource>();
        }
        
        if(audioSource != null)
        {
            audioSource.clip = playSound.Clip;
            audioSource.volume = playSound.Volume;
            audioSource.pitch = pitch;
            // Either the variant's own flag or the caller's forceLoop makes the source loop.
            audioSource.loop = playSound.Loop ? true : forceLoop;
            audioSource.Play();

            // Looping sources are registered so pause changes reach them; the caller must end them
            // with RemoveLoopingSound.
            if(audioSource.loop)
            {
                SoundDatabase.AddLoopingSound(audioSource);
            }
        }

        // A 2 second clip at pitch 0.5 is destroyed after 4 seconds; pooled sources are not
        // destroyed here.
        if(!audioSource.loop && !pooled)
        {
            //clean up after sound is done, which takes longer at a lower pitch
            UnityEngine.GameObject.Destroy(audioSource.gameObject, playSound.Clip.length / pitch);
        }

        // Callers keep the returned source to stop a loop later.
        return audioSource;
    }
}
