/*
 * Pulses an object's X and Y scale up and back over its original scale, after an optional delay.
 * An originalScale of zero is taken as one, and disabling or destroying the component puts the
 * scale back and restarts the pulse.
 */
using UnityEngine;

public class PulseEffect : MonoBehaviour
{
    private float t = 0;

    public float startTimeOut = 0;
    public float length = 1.2f;

    public float speed = 0.3f;

    public Vector3 originalScale = Vector3.zero;

    private void Update()
    {
        if (originalScale == Vector3.zero)
            originalScale = Vector3.one;

        if (startTimeOut > 0)
        {
            startTimeOut -= Time.deltaTime;
            return;
        }

        // PingPong(t, length - 1) runs between 0 and length - 1 and back. With the defaults, 1.2
        // and 0.3, it adds 0 to 0.2 to the scale, and each rise or fall takes about 0.67 seconds.
        t += Time.deltaTime * speed;

        transform.localScale = new Vector3(Mathf.PingPong(t, length - 1) + originalScale.x,
                                            Mathf.PingPong(t, length - 1) + originalScale.y, originalScale.z);
    }

    private void OnDisable()
    {
        transform.localScale = originalScale;
        t = 0;
    }

    private void OnDestroy()
    {
        transform.localScale = originalScale;
        t = 0;
    }
}
