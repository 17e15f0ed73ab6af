/*
 * At Start, scales a SpriteRenderer's object so its sprite fills the main camera's orthographic
 * view, stretching x and y independently.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpriteToFullScreen : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
		SpriteRenderer sprite = transform.GetComponent<SpriteRenderer> ();

		if (sprite == null)
		    return;

		transform.localScale = new Vector3 (1, 1, 1);

		float width = sprite.sprite.bounds.size.x;
		float height = sprite.sprite.bounds.size.y;

		double worldScreenHeight = Camera.main.orthographicSize * 2.0;
		// For example, orthographicSize 5 at 1920x1080 gives a height of 10 and a width of 10 /
		// 1080 * 1920 ≈ 17.78 world units.
		double worldScreenWidth = worldScreenHeight / Screen.height * Screen.width;

		transform.localScale = new Vector3 ((float)(worldScreenWidth / width), (float)(worldScreenHeight / height), transform.localScale.z);

	}
}
