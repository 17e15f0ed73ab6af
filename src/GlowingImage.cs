/*
 * Makes the sibling Image pulse by lerping its colour between the colour captured by Reset and a
 * copy at 60% alpha, one direction per TimeToFade seconds, so 0.5 gives a full cycle each second.
 */
using UnityEngine;
using UnityEngine.UI;

public class GlowingImage : MonoBehaviour {
	private Image myImage;
	public float TimeToFade = 0.5f;

	private float timeCount;
	private bool fadeOut = false;
	[System.NonSerialized]
	public Color originalColor;
	private Color alphaColor;

	void Awake () {
		Reset();
	}

	void Update () {
		if(myImage != null){
			if(fadeOut){
				myImage.color = Color.Lerp(originalColor, alphaColor, timeCount / TimeToFade);
			} else {
				myImage.color = Color.Lerp(alphaColor, originalColor, timeCount / TimeToFade);
			}
			timeCount+= Time.deltaTime;
			if(timeCount >= TimeToFade){
				fadeOut = !fadeOut;
				timeCount = 0;
			}
		}
	}

	/// <summary>
	/// Restores the captured colour and drops the Image reference, which halts Update until Reset
	/// fetches the Image again.
	/// </summary>
	public void forceStop(){
		if(myImage != null){
			myImage.color = originalColor;
			myImage = null;
		}
	}

	void OnDestroy(){
		if(myImage != null){
			myImage.color = originalColor;
		}
	}

	public void Reset(){
		myImage = GetComponent<Image>();
		originalColor = myImage.color;
		alphaColor = new Color(originalColor.r, originalColor.g, originalColor.b, originalColor.a*0.6f);
	}
}
