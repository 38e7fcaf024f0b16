/*
 * One dot on a travel path. Enabled swaps its sprite between the character's dot sprite and the
 * disabled one, and Animate scales it in from zero over 0.4 seconds on a Fiber. Initialize picks
 * the character sprite, so it must run before Enabled is set.
 */
using System.Collections.Generic;
using Fibers;
using UnityEngine;

public class TravelNodeDot : MonoBehaviour
{

    public bool Enabled
    {
        get { return enabled; }
        set
        {
            // This private field hides the component's own enabled flag, so setting Enabled
            // changes only the sprite, not whether the component updates.
            enabled = value;
            icon.spriteName = enabled ? characterSprite : disabledSprite;
        }
    }

    public UISprite icon;

    private bool enabled;
    private static Dictionary<CharacterType, string> characterSprites;
    private static string defaultSprite = "TravelDotMatt";
    private static string disabledSprite = "TravelDotDisabled";
    private string characterSprite;
    private Fiber animateFiber;

    public void Animate(AnimationCurve bounceCurve)
    {
        if (animateFiber != null)
        {
            // Stops any running animation so only one fiber drives the scale.
            animateFiber.Terminate();
        }

        animateFiber = new Fiber(AnimateScale(bounceCurve));
    }

    private System.Collections.IEnumerator AnimateScale(AnimationCurve bounceCurve)
    {
        yield return new Fiber.OnExit(() =>
        {
            transform.localScale = Vector3.one;
        });

        yield return FiberAnimations.ScaleTransform(transform, Vector3.zero, Vector3.one, bounceCurve, 0.4f);
    }

    public void Initialize(CharacterType characterType)
    {
        if (!characterSprites.TryGetValue(characterType, out characterSprite))
        {
            characterSprite = defaultSprite;
        }
    }

    static TravelNodeDot()
    {
        characterSprites = new Dictionary<CharacterType, string>();
        characterSprites.Add(CharacterType.Matt, "TravelDotMatt");
        characterSprites.Add(CharacterType.Theo, "TravelDotTheo");
        characterSprites.Add(CharacterType.Elvis, "TravelDotTheKing");
        characterSprites.Add(CharacterType.Christy, defaultSprite);
        characterSprites.Add(CharacterType.Nick, "TravelDotTheo");
    }

    void OnDestroy()
    {
        if (animateFiber != null)
        {
            animateFiber.Terminate();
        }
    }
}
