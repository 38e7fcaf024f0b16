/*
 * Spins a board's wheel transforms around the local x axis as the board moves. Awake finds the
 * Game once, sharing it with every board through a static field, and locates the wheels by name.
 * Update then applies one accumulated angle to both wheel transforms.
 */
using UnityEngine;

public class Skateboard : MonoBehaviour
{
    public Transform frontWheels;
    public Transform backWheels;
    Vector3 axis;
    static Game game;
    Vector3 lastPosition;
    float wheelRotation;

    // Use this for initialization
    void Awake()
    {
        if (game == null)
        {
            game = FindObjectOfType<Game>();
        }

        Search(transform);
        axis = new Vector3(1, 0, 0);
    }

    void Search(Transform t)
    {
        // A depth-first search starting at the board itself. The first match fills each empty
        // field, and fields set in the inspector are kept. A name containing both words counts as
        // back while backWheels is still empty.
        if (backWheels == null && t.name.Contains("back"))
        {
            backWheels = t;
        }
        else if (frontWheels == null && t.name.Contains("front"))
        {
            frontWheels = t;
        }

        foreach (Transform child in t)
        {
            Search(child);
        }
    }

    

    // Update is called once per frame
    void Update()
    {
        if (backWheels != null && frontWheels != null)
        {
            Vector3 position = transform.position;
            if (position != lastPosition)
            {
                lastPosition = position;

                if (game.CurrentState == Game.State.Playing)
                {
                    // Example: with deltaTime 0.02 and Velocity.x 1, the angle grows by 0.02 × 720
                    // × 50 = 720 degrees. It only grows while playing, but it is reapplied on any
                    // movement.
                    wheelRotation += Time.deltaTime * 720 * game.Player.Velocity.x * 50;
                }
                Quaternion rotation = Quaternion.AngleAxis(wheelRotation, axis);
                backWheels.localRotation = rotation;
                frontWheels.localRotation = rotation;
            }
        }
    }
}
