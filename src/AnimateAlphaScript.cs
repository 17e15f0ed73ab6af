/*
 * Moves a CanvasGroup's alpha in a straight line between 0 and 1 over duration seconds.
 * PlayForward and PlayReverse record a start time, a direction and a start factor. Update then
 * recomputes the factor from the elapsed time each frame. It stops once the factor leaves the 0..1
 * range.
 */
using UnityEngine;

/// <summary>
/// Attach a Canvasgroup component to your prefab at your own will.
/// This gameobject can then be animated (from 0 to 1, or 1 to 0) over a specific duration.
/// </summary>
public class AnimateAlphaScript : MonoBehaviour {
	public float startValue;
	public float endValue;
	public float duration;

	private CanvasGroup canvasGroup;
	[HideInInspector]
	public float animatedFactor;
	private bool isPlaying;
	private float startTime;
	private int direction;

	const int ShowingDirection = 1;
	const int HidingDirection = -1;
	float startFactor;

    private void Start()
    {
        canvasGroup = GetComponent<CanvasGroup>();
        // A group added here neither blocks raycasts nor takes input; a group that already exists
        // keeps its own settings.
        if (canvasGroup == null)
        {
            canvasGroup = gameObject.AddComponent<CanvasGroup>();
            canvasGroup.interactable = false;
            canvasGroup.blocksRaycasts = false;
            canvasGroup.ignoreParentGroups = false;
        }
        isPlaying = false;
        animatedFactor = 0f;
        direction = ShowingDirection;
    }

    public void PlayForward()
    {
        // Time.time is scaled time, so pausing through timeScale also pauses the fade.
        startTime = Time.time;
        direction = ShowingDirection;
        startFactor = 0f;
        isPlaying = true;
    }

    public void PlayReverse()
    {
        startTime = Time.time;
        direction = HidingDirection;
        startFactor = 1f;
        isPlaying = true;
    }

	[ContextMenu("Toggle")]
	public void Toggle() {
		// Only acts at the ends: while the factor is between 0 and 1 a toggle does nothing.
		if (animatedFactor <= 0f) {
			PlayForward ();
		} else if (animatedFactor >= 1f) {
			PlayReverse ();
		}
	}

	void Update () {
		if(isPlaying){
			float timeAnimated = Time.time - startTime;
			var durationFactor= timeAnimated / duration;
			// With duration 2, 0.5 s after PlayReverse: 1 + 0.25 * -1 = 0.75.
			animatedFactor = startFactor  + durationFactor * direction;
			// Exactly 1 or 0 keeps playing. The fade stops on the first frame past the range and
			// snaps alpha to the end value, which leaves the factor outside 0..1 for Toggle.
			if (animatedFactor > 1f) {
				canvasGroup.alpha = 1f;
				isPlaying = false;
			}
			else if(animatedFactor < 0f) {
				canvasGroup.alpha = 0f;
				isPlaying = false;
			} else {
				canvasGroup.alpha = animatedFactor;
			}
		}
	}
}
