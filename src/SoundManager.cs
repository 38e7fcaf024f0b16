using UnityEngine;

/// <summary>
/// The sound object of a scene that the second loader (LoadingUI) hands to the game; the sounds
/// themselves are played through the director's SoundDatabase.
/// </summary>
public class SoundManager : MonoBehaviour
{
}
