/*
 * Scales its transform by a curve sampled at fadeProgress. FadeIn samples first, then raises
 * progress without any cap. FadeOut lowers progress, keeps it within 0..1, then samples.
 */
using UnityEngine;

public class PageSelectorPivot : MonoBehaviour
{
    public AnimationCurve FadeInCurve;
    public AnimationCurve FadeOutCurve;
    private float fadeProgress;

    public void FadeIn(float speed)
    {
        base.transform.localScale = Vector3.one * this.FadeInCurve.Evaluate(this.fadeProgress);
        this.fadeProgress += speed;
    }

    public void FadeOut(float speed)
    {
        // Clamping first makes a fade-out that follows a long fade-in start from 1, not from an
        // overshoot.
        if (this.fadeProgress > 1f)
        {
            this.fadeProgress = 1f;
        }
        this.fadeProgress -= speed;
        if (this.fadeProgress < 0f)
        {
            this.fadeProgress = 0f;
        }
        base.transform.localScale = Vector3.one * this.FadeOutCurve.Evaluate(this.fadeProgress);
    }

    public float FadeProgress
    {
        get
        {
            return this.fadeProgress;
        }
        set
        {
            this.fadeProgress = value;
        }
    }
}
