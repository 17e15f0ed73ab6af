/*
 * Shows a text label that drifts upward and fades out, then destroys its own object; nothing moves
 * until ShowMessage sets the timings, after which Update runs the motion, the countdown and the
 * fade each frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class GeneralMessageScript : MonoBehaviour {
	public RectTransform rectTransform;
	public Text textComponent;
	Color textColor;
	float moveStep = 0.7f;
	float fadeStep = 1f;
	bool isMoving = false;
	float timeFadeStart;
	float time;
	float stopDistance;
	float distance;

	public void ShowMessage(string text, float position_y, float time){
		textComponent.text = text;
		rectTransform.offsetMin = Vector2.zero;
		rectTransform.offsetMax = Vector2.zero;

		stopDistance = Screen.height/10f;
		timeFadeStart   = time * 0.66f;
		this.time = time;
		// Alpha falls by fadeStep each frame once the time left drops below timeFadeStart; a time
		// of 3 gives 1/(1.98*45), about 0.011 per frame.
		fadeStep = 1f / (timeFadeStart * 45f);

		isMoving = true;
	}

	void Update () {
		if (!isMoving) {
			return;
		}
		if(distance < stopDistance){
			transform.Translate(0f, moveStep*Time.deltaTime, 0f);
			distance += moveStep*Time.deltaTime;
		}
		
		time -= Time.deltaTime;
		if(time < timeFadeStart){
			textColor = textComponent.color;
			textColor.a -= fadeStep;
			textComponent.color = textColor;
		}
		if(time <= 0){
			Destroy(gameObject);
		}
	}
}
