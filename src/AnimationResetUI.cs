/*
 * Turns off the Animator and restores every RectTransform in this object and its children to zero
 * offsets, identity rotation and unit scale, re-enabling any disabled Image.
 */
using UnityEngine;
using UnityEngine.UI;

public class AnimationResetUI : MonoBehaviour {

	void ResetAfterAnimation()
	{
		GetComponent<Animator> ().enabled = false;
		RectTransform[] rectTransforms = this.gameObject.GetComponentsInChildren<RectTransform>();
		int count = rectTransforms.Length;
		for (int i = 0; i < count; i++) {
			RectTransform rectTransform = rectTransforms [i];
			// Zero offsets make each rect fill its anchors exactly.
			rectTransform.offsetMax = Vector2.zero;
			rectTransform.offsetMin = Vector2.zero;
			rectTransform.rotation = Quaternion.identity;
			rectTransform.localScale = Vector3.one;
			var image = rectTransform.GetComponent<Image> ();
			if (image != null && !image.enabled) {
				image.enabled = true;
			}
		}
	}
}
