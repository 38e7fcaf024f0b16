using UnityEngine;

public class SlicedProgressBar : MonoBehaviour
{
    public UIContainer container;
    public Transform maxSprite;
    public Transform barSprite;
    float max;

    float min;
    float overallMax;
    float value;

    public void Refresh()
    {
        // When Min equals Max the sprites keep whatever scale they had.
        if (Min != Max)
        {
            // InverseLerp clamps to 0..1: Min 100, Max 200, Value 150 gives 0.5, so half the
            // container width.
            ScaleSprite(barSprite, Mathf.InverseLerp(Min, Max, Value));
            ScaleSprite(maxSprite, Mathf.InverseLerp(Min, Max, OverallMax));
        }
    }

    void ScaleSprite(Transform sprite, float percent)
    {
        // clamp percentage
        percent = Mathf.Max(percent, 0.1f);

        Vector3 size = sprite.transform.localScale;
        size.x = container.size.x * percent;
        sprite.transform.localScale = size;
    }

    /// <summary>
    /// Local max this part represents
    /// </summary>
    public float Max
    {
        get { return max; }
        set { max = value; }
    }

    /// <summary>
    /// Local min this part represents
    /// </summary>
    public float Min
    {
        get { return min; }
        set { min = value; }
    }

    /// <summary>
    /// Overall max
    /// </summary>
    public float OverallMax
    {
        get { return overallMax; }
        set { overallMax = value; }
    }

    /// <summary>
    /// The value that should be represented
    /// </summary>
    public float Value
    {
        get { return value; }
        set { this.value = value; }
    }
}
