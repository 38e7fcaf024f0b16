using UnityEngine;

/// <summary>
/// The camera of a run. While enabled it follows the player from the side: at the player's x
/// plus offset, and easing toward the player's height while he is not in the air. It works
/// between Initialize (when a theme is loaded) and Deinitialize (when it is unloaded).
/// </summary>
public class GameCamera : MonoBehaviour
{
    public Vector3 offset = new Vector3(2f, 1f, -12f);

    /// <summary>
    /// How fast the camera's height catches up with the player's, per second.
    /// </summary>
    public float heightFollowSpeed = 3f;

    private Game game;

    public void Initialize(Game game)
    {
        this.game = game;
        Reset();
    }

    public void Deinitialize()
    {
        game = null;
    }

    /// <summary>
    /// Puts the camera at its place by the player at once.
    /// </summary>
    public void Reset()
    {
        if (game != null && game.Player != null)
            transform.position = game.Player.transform.position + offset;
    }

    public void SetEnabled(bool enabled)
    {
        camera.enabled = enabled;
    }

    void LateUpdate()
    {
        if (game == null || game.Player == null || !camera.enabled)
            return;

        var target = game.Player.transform.position + offset;
        var position = transform.position;

        position.x = target.x;
        // The height holds while he is in the air: a flight steers him by the camera's height.
        if (game.Player.CurrentState != GamePlayer.State.InAir)
            position.y = Mathf.Lerp(position.y, target.y, Mathf.Clamp01(heightFollowSpeed * Time.deltaTime));
        position.z = target.z;

        transform.position = position;
    }
}
