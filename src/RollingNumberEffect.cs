/*
 * Counts a UI text from its last value to a new one over a given time, in fixed steps, with an
 * optional prefix, suffix and number formatting. UpdateNumber sets up a run and FixedUpdate moves
 * it forward until progress reaches 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class RollingNumberEffect : MonoBehaviour
{
    public Text textComponent;

    [HideInInspector]
    public float startNumber;
    [HideInInspector]
    public float currentNumber;

    private float endNumber;
    private float time;
    private float currentTime;
    private float progress;

    private bool isRolling;

    private bool hasToFormat;

    string prefix;
    string suffix;

    private void Awake()
    {
        if (textComponent == null)
            textComponent = GetComponent<Text>();
    }

    public void UpdateNumber(float newValue, float time = 1f, string setPrefix = "", string setSuffix = "", bool formatValue = false)
    {
        if (textComponent == null)
            return;

        prefix = setPrefix;
        suffix = setSuffix;

        // Each run starts from currentNumber, so a new call during a run continues from the value
        // shown at that moment.
        startNumber = currentNumber;
        endNumber = newValue;
        hasToFormat = formatValue;

        currentTime = 0;
        progress = 0;
        this.time = time;


        // currentNumber holds the target only until the next FixedUpdate replaces it with the
        // interpolated value.
        currentNumber = newValue;
        isRolling = true;
    }

    private void FixedUpdate()
    {
        if (isRolling)
        {
            currentTime += Time.fixedDeltaTime;
            // Progress is elapsed time over total time. For example, 0 to 100 over 1 second with a
            // fixed step of 0.02 shows 2 after the first step.
            progress = currentTime / time;

            if (progress >= 1)
            {
                progress = 1;
                currentNumber = endNumber;
                isRolling = false;
            }

            else
                currentNumber = Mathf.Lerp(startNumber, endNumber, progress);

            // The value is cut to int before display, so fractions never show.
            if (hasToFormat)
                textComponent.text = prefix + PlayerData.NumberFormat((int)currentNumber, true) + suffix;
            else
                textComponent.text = prefix + (int)currentNumber + suffix;
        }
    }
}
