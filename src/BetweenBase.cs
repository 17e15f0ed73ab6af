using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Base of the tween components. While enabled, Factor moves toward 1 (PlayForward) or 0
/// (PlayReverse) in Duration seconds of real time, so menus and pause screens also tween while the
/// game time is slowed or stopped, and the subclass shows the value between its From and To. At the
/// end the tween stops (enabled = false), invokes OnFinish and, with DeactivateOn set to Finish,
/// deactivates its GameObject. A tween enabled in the scene plays forward on its own.
/// </summary>
public abstract class BetweenBase : MonoBehaviour
{
    public enum Deactivate { Never, Finish }

    /// <summary>Progress 0..1: 0 shows From, 1 shows To.</summary>
    public float Factor;
    /// <summary>Seconds from 0 to 1; 0 or less jumps to the end in one frame.</summary>
    public float Duration = 0.3f;
    /// <summary>Eases in and out instead of moving at a constant rate.</summary>
    public bool CurveEvaluation;
    public Deactivate DeactivateOn;
    public UnityEvent OnFinish = new UnityEvent();

    bool reverse;

    public void PlayForward()
    {
        Play(false);
    }

    public void PlayReverse()
    {
        Play(true);
    }

    /// <summary>Back to From at once; the tween goes on in the direction it had.</summary>
    public void ResetToBeginning()
    {
        Factor = 0f;
        Apply(Value);
    }

    void Play(bool reverse)
    {
        this.reverse = reverse;
        enabled = true;
        // The start is shown at once, so a window never shows its old state for a frame.
        Apply(Value);
    }

    void Update()
    {
        float step = Duration > 0f ? Time.unscaledDeltaTime / Duration : 1f;
        Factor = Mathf.Clamp01(reverse ? Factor - step : Factor + step);
        Apply(Value);

        if (reverse ? Factor > 0f : Factor < 1f)
            return;

        // Stopped before the listeners run, so a listener may play the tween again.
        enabled = false;
        if (OnFinish != null)
            OnFinish.Invoke();
        if (DeactivateOn == Deactivate.Finish)
            gameObject.SetActive(false);
    }

    /// <summary>Factor through the easing curve (smoothstep) when CurveEvaluation is set.</summary>
    float Value
    {
        get { return CurveEvaluation ? Factor * Factor * (3f - 2f * Factor) : Factor; }
    }

    /// <summary>Shows the tween at value 0..1 (0 = From, 1 = To).</summary>
    protected abstract void Apply(float value);
}
