using UnityEngine;

/// <summary>Moves the RectTransform's anchoredPosition from From to To.</summary>
public class BetweenPosition : BetweenBase
{
    public Vector2 From;
    public Vector2 To;

    protected override void Apply(float value)
    {
        GetComponent<RectTransform>().anchoredPosition = Vector2.Lerp(From, To, value);
    }
}
