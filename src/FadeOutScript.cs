/*
 * Fades imageComponent's alpha toward zero over time seconds in fixed-step increments. It starts
 * on Awake when startOnAwake is set, or when StartFadeOut is called, and it can destroy the object
 * at the end.
 */
using UnityEngine;
using UnityEngine.UI;

public class FadeOutScript : MonoBehaviour {

	public bool destroyAfter;
	public float time;
	public bool startOnAwake;
	private float fadeTimer;
	private float fadeStep;
	private float endValue = 0f;
	public Image imageComponent;
	private Color tempColor;

	private bool isFading;
    private void Awake()
    {
		if (startOnAwake) {
			gameObject.SetActive (true);
			StartFadeOut ();
		}
    }	
	public void StartFadeOut()
	{
		gameObject.SetActive (true);
		// With time 1 and fixedDeltaTime 0.02, alpha drops 0.02 per step, so a full image reaches
		// 0 in 50 steps.
		fadeStep = -(Time.fixedDeltaTime / time);
		imageComponent.enabled = true;
		fadeTimer = time;
		endValue = 0f;
		isFading = true;
	}

	void FixedUpdate () {
		if (!isFading) {
			return;
		}
		fadeTimer -= Time.fixedDeltaTime;
		tempColor = this.imageComponent.color;
		tempColor.a += fadeStep;
		imageComponent.color = tempColor;
		// When the timer runs out, alpha is forced to endValue, so rounding never leaves a faint
		// image.
		if (fadeTimer <= 0) {

			tempColor = this.imageComponent.color;
			tempColor.a = endValue;
			imageComponent.color = tempColor;
			if(destroyAfter)
				Destroy (this.gameObject);
		}
	}
}
