/*
 * Shrinks a UI element on physically large screens, once at Start and only outside the editor. The
 * screen diagonal in inches comes from pixel size and DPI, and screens under 8 inches or with
 * implausible DPI are left alone. The pivot is moved for a while to the chosen edge or corner, so
 * resizing keeps that side fixed, and is then restored without moving the rectangle.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_Scaller : MonoBehaviour
{
	public enum UI_ScallerDirection
	{
		Top,
		Bottom,
		Left,
		Right,
		TopRight,
		TopLeft,
		BottomRight,
		BottomLeft,
		Center
	}

	/// <summary>
	/// Chooses which side or corner stays in place while the element shrinks.
	/// </summary>
	public UI_ScallerDirection scaleDirection;

	[SerializeField]
	[Tooltip("Should the script resize the UI element via scale. Use it when UI element is part of some Group or something else that is automaticaly setting position or size (when there is a chance to be ovveriden.")]
	public bool resizeViaScale;

	private RectTransform rectTransform;

	[Tooltip("At 10 inch display UI element should be x times of it's normal size. By default at 10 inch display UI element should be 0.7 times it's normal size")]
	[SerializeField]
	public float relativeSizeAtReferencedInches = 0.7f;

	/// <summary>
	/// Diagonal at which the element reaches relativeSizeAtReferencedInches of its size.
	/// </summary>
	private float referenceDisplaySizeInches = 10f;

	private void Start()
	{
		if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor)
		{
			return;
		}

		// Screen.dpi is 0 when unknown, and values outside this range would give a meaningless
		// diagonal.
		if (Screen.dpi <= 25f || Screen.dpi > 1000f)
		{
			return;
		}

		// Pixel diagonal divided by DPI gives inches; for example, 2048x1536 at 264 dpi is 2560
		// px, about 9.7 inches.
		var displayInches = Mathf.Sqrt(Screen.width * Screen.width + Screen.height * Screen.height);
		displayInches /= Screen.dpi;

		if (displayInches < 8f)
		{
			return;
		}

		rectTransform = GetComponent<RectTransform>();

		if (rectTransform == null)
		{
			return;
		}

		// Disabled during resizing so it cannot reimpose its own size, then re-enabled at the end.
		var aspectRatioFitter = GetComponent<AspectRatioFitter>();

		if (aspectRatioFitter != null)
		{
			aspectRatioFitter.enabled = false;
		}

		var oldPivot = rectTransform.pivot;
		var offsetMin = rectTransform.offsetMin;
		var offsetMax = rectTransform.offsetMax;

		switch (scaleDirection)
		{
			case UI_ScallerDirection.Top:
				rectTransform.pivot = new Vector2(0.5f, 1f);
				break;
			case UI_ScallerDirection.Bottom:
				rectTransform.pivot = new Vector2(0.5f, 0f);
				break;
			case UI_ScallerDirection.Left:
				rectTransform.pivot = new Vector2(0f, 0.5f);
				break;
			case UI_ScallerDirection.Right:
				rectTransform.pivot = new Vector2(1f, 0.5f);
				break;
			case UI_ScallerDirection.TopRight:
				rectTransform.pivot = new Vector2(1f, 1f);
				break;
			case UI_ScallerDirection.TopLeft:
				rectTransform.pivot = new Vector2(0f, 1f);
				break;
			case UI_ScallerDirection.BottomRight:
				rectTransform.pivot = new Vector2(1f, 0f);
				break;
			case UI_ScallerDirection.BottomLeft:
				rectTransform.pivot = new Vector2(0f, 0f);
				break;
			case UI_ScallerDirection.Center:
				rectTransform.pivot = new Vector2(0.5f, 0.5f);
				break;
		}

		// Changing the pivot moves the rectangle, and restoring the offsets puts it back where it
		// was.
		rectTransform.offsetMin = offsetMin;
		rectTransform.offsetMax = offsetMax;

		// The factor is linear in the diagonal, 1 - d*(1-r)/10. With r at 0.7, a 10 inch screen
		// gives 0.7 and an 8 inch one gives 0.76, and the factor keeps falling past 10 inches.
		var scaleFactor = 1f - displayInches * (1f - relativeSizeAtReferencedInches) / referenceDisplaySizeInches;

		if (resizeViaScale)
		{
			// Scales endScale as well, so the scale-in animation ends at the reduced size.
			if (GetComponent<ScaleInScript>())
			{
				GetComponent<ScaleInScript>().endScale *= scaleFactor;
			}

			rectTransform.localScale = rectTransform.localScale * scaleFactor;
		}
		else
		{
			// Resizes around the pivot, so the edge chosen by scaleDirection stays fixed.
			rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, rectTransform.rect.height * scaleFactor);
			rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, rectTransform.rect.width * scaleFactor);
		}

		// The offsets are read after resizing and written back after the pivot is restored, so
		// restoring the pivot cannot shift the resized rectangle.
		offsetMin = rectTransform.offsetMin;
		offsetMax = rectTransform.offsetMax;

		rectTransform.pivot = oldPivot;
		rectTransform.offsetMin = offsetMin;
		rectTransform.offsetMax = offsetMax;

		if (aspectRatioFitter != null)
		{
			aspectRatioFitter.enabled = true;
		}
	}
}
