/*
 * Animates a RectTransform from a start scale, and optionally a start position, to end values with
 * SmoothDamp. StartScaleIn sets the start state and shows the object, and Update eases toward the
 * end values and snaps to them once close enough.
 */
using UnityEngine;

public class ScaleInScript : MonoBehaviour
{
    public Vector2 startPosition;
    public Vector2 endPosition;

    public Vector3 startScale;
    public Vector3 endScale;

    public bool isMoving;
    public bool isRunning;

    public RectTransform rectTransform;

    Vector2 refSpeed = Vector2.zero;
    Vector3 refSpeedScale = Vector3.zero;

    /// <summary>
    /// Approximate time SmoothDamp takes to reach the target; minDistance is how close scale X must
    /// be before snapping.
    /// </summary>
    float dampTime = 0.1f;
    float minDistance = 0.02f;

    public void StartScaleIn()
    {
        // A disabled component does nothing, so the object is neither moved nor shown.
        if (!enabled)
            return;

        rectTransform = GetComponent<RectTransform>();

        if (isMoving)
            rectTransform.anchoredPosition = startPosition;

        // Passes the real scale to a PulseEffect before it is replaced by startScale, so the pulse
        // is based on the final size.
        if (GetComponent<PulseEffect>() != null)
            GetComponent<PulseEffect>().originalScale = rectTransform.localScale;

        rectTransform.localScale = startScale;

        rectTransform.gameObject.SetActive(true);

        isRunning = true;
    }

    private void Update()
    {
        if (!isRunning)
            return;

        if (isMoving)
            rectTransform.anchoredPosition = Vector2.SmoothDamp(rectTransform.anchoredPosition, endPosition, ref refSpeed, dampTime);

        rectTransform.localScale = Vector3.SmoothDamp(rectTransform.localScale, endScale, ref refSpeedScale, dampTime);

        // Only scale X is tested; position is snapped along with scale even if it has not settled
        // yet.
        if (Mathf.Abs(rectTransform.localScale.x - endScale.x) < minDistance)
        {
            isRunning = false;

            if (isMoving)
                rectTransform.anchoredPosition = endPosition;

            rectTransform.localScale = endScale;
        }
    }
}
