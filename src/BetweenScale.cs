using UnityEngine;

/// <summary>Scales the transform's localScale from From to To (a window grows from nothing by default).</summary>
public class BetweenScale : BetweenBase
{
    public Vector3 From = Vector3.zero;
    public Vector3 To = Vector3.one;

    protected override void Apply(float value)
    {
        transform.localScale = Vector3.Lerp(From, To, value);
    }
}
