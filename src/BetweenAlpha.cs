using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fades from From to To: the alpha of the CanvasGroup on the object (the whole subtree), or without
/// one the alpha of the object's Graphic colour.
/// </summary>
public class BetweenAlpha : BetweenBase
{
    public float From;
    public float To = 1f;

    protected override void Apply(float value)
    {
        float alpha = Mathf.Lerp(From, To, value);
        CanvasGroup group = GetComponent<CanvasGroup>();
        if (group != null)
        {
            group.alpha = alpha;
            return;
        }
        Graphic graphic = GetComponent<Graphic>();
        if (graphic != null)
        {
            Color color = graphic.color;
            color.a = alpha;
            graphic.color = color;
        }
    }
}
