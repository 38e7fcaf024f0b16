using System.Collections;
using UnityEngine;
using Fibers;

/// <summary>
/// base class for game states. A game state is one of the following:
///     <see cref="GameStateMainMenu"/>
///     <see cref="GameStateIntro"/>
///     <see cref="GameStatePlaying"/>
///     <see cref="GameStatePause"/>
///     <see cref="GameStateGameOver"/>
///     <see cref="GameStateFallingDown"/>
/// The methods for this object should generally be overriden and not be called unless you want to
/// trigger any logic that may have been done in those overriden methods.
/// </summary>
public class GameState
{
    /// <summary>
    /// Used to initialize this state. This shouldn't be used by the class of this instance,
    /// instead this is meant to be a delegate to the parent of this instance that'd normally
    /// be the game object <see cref="Game"/>.
    /// </summary>
    /// <param name="game"></param>
    public void Create(Game game)
    {
        // The game must be set before Initialize runs, because overrides read from it.
        this.game = game;

        // This writes the field, not the property, so creating a state never calls OnDisabled.
        enabled = false;

        // Initialize is called once per state, from Create.
        this.Initialize(game);
    }

    /// <summary>
    /// Used by <see cref="Game"/> to handle the main logic for the game during a certain state/time. Generally overriden by all
    /// states and should not by called outside the game instance.
    /// </summary>
    /// <returns></returns>
    public IEnumerator GetLogic()
    {
        // The base Logic returns null, so a state that does not override it gives the caller no
        // enumerator.
        return this.Logic();
    }

    /// <summary>
    /// Used by inheriting classes to handle the initialization of this instance. Generally overriden by all inheriting
    /// classes and should not be called outside the game instance.
    /// </summary>
    /// <param name="game"></param>
    protected virtual void Initialize(Game game)
    {

    }

    /// <summary>
    /// Used by inheriting classes to handle the main logic of the state. Generally overriden by all
    /// inheriting classes and should not be called outside the game instance.
    /// </summary>
    /// <returns></returns>
    protected virtual IEnumerator Logic()
    {
        return null;
    }

    /// <summary>
    /// Used by inheriting classes to disable any objects/components/etc as needed. Generally overriden by all 
    /// inheriting classes and should not be called outside the game instance.
    /// </summary>
    protected virtual void OnDisabled()
    {
    }

    /// <summary>
    /// Used by inheriting classes to enable any objects/components/etc as needed. Generally overriden by all 
    /// inheriting classes and should not be called outside teh game instance.
    /// </summary>
    protected virtual void OnEnabled()
    {
    }

    /// <summary>
    /// The parent of this state, generally is the <see cref="Game"/> game object.
    /// </summary>
    protected Game game;

    /// <summary>
    /// Whether or not this state is enabled, when set will call either 
    /// <see cref="OnEnabled"/> or <see cref="OnDisabled"/> when set.
    /// </summary>
    public bool Enabled
    {
        get { return enabled; }
        set
        {
            // Setting the same value again does nothing, so OnEnabled and OnDisabled never run
            // twice in a row.
            if (enabled != value)
            {
                // The flag is updated before the callback, so code inside OnEnabled or OnDisabled
                // already sees the new value.
                enabled = value;

                if (enabled == true)
                {
                    this.OnEnabled();
                }
                else
                {
                    this.OnDisabled();
                }
            }
        }
    }

    private bool enabled;
}
