using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The tuning of a run for the current theme: the levels the spawners play and the player's
/// jumps and gravity. It ships with each theme as the "GameSettings" asset; GetSettings loads it
/// once and ResetSettings forgets it when the theme is unloaded.
/// </summary>
public class GameSettings : MonoBehaviour
{
    private const string SettingsPath = "GameSettings";

    private static GameSettings current;

    public GameObject backgroundEffects;

    public List<Level> TutorialLevels;
    public Level BoostLevel;
    public Level PlayingLevel;
    /// <summary>
    /// Pushed ahead of the player when the run's token is to spawn.
    /// </summary>
    public Level TokenLevel;
    public Level MiddleGroundLevel;
    public Level BackgroundLevel;
    public Level CloudLayerLevel;

    public float JumpVelocity = 10f;
    public float DoubleJumpVelocity = 9f;
    public float TripleJumpVelocity = 9f;
    public float MaxJumpVelocity = 14f;
    public float Gravity = 30f;

    /// <summary>
    /// The run's speed at its start, its growth for each meter and its top.
    /// </summary>
    public float StartSpeed = 8f;
    public float SpeedPerMeter = 0.002f;
    public float MaxSpeed = 14f;

    public int PointsPerEnemy = 100;

    public static GameSettings GetSettings()
    {
        if (current == null)
        {
            var prefab = ThemeManager.Instance.LoadAsset(SettingsPath, typeof(GameObject)) as GameObject;
            current = prefab.GetComponent<GameSettings>();
        }

        return current;
    }

    public static void ResetSettings()
    {
        if (current != null)
            ThemeManager.Instance.UnloadAsset(current.gameObject);

        current = null;
    }
}
