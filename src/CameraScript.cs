/*
 * Drives the game camera. LateUpdate smoothly follows the helicopter and, in open-space mode,
 * clamps the camera inside a rectangle. Update runs a timed shake and the cave zoom, and parallax
 * layers are shifted in proportion to the camera's x movement. The static Shake method works
 * through camInstance, which Start sets, so Start must have run before Shake is called.
 */
using UnityEngine;
using System.Collections.Generic;

public class CameraScript : MonoBehaviour {
    public static CameraScript camInstance;
    public Transform helicopter;
    private const float FOLLOW_SPEED = 0.75f;
    private Vector2 dampRefSpeed = Vector2.zero;
    private Vector2 position2D;

    public GameObject layerOne;
    public GameObject layerTwo;
    public float layerOneSpeed = 0.013f;
    public float layerTwoSpeed = 0.01f;

    private Vector3 originalPos;
    private float shake;
    private static float shakeAmount = 0.1f;
    private bool isShaking;

    public bool caveZoomBehaviour;
    public bool openSpaceZoomBehaviour;
    [HideInInspector]
    public Camera cam;
    private float cameraDefaultSize = 6.0f;
    private float cameraZoomedSize = 4.5f;

    public bool isZoomingIn;
    public bool isZoomingOut;

    public Vector2 minCameraClamp = new Vector2(-11.2f,7.8f);
    public Vector2 maxCameraClamp = new Vector2(25.9f,19.4f);
    private Vector3 currentPosition;

    public List<PralaxLayerScript> movingLayers;
    private int movingLayersCount;
    private float movingDeltaX;
    private float lastPositionX;

    public float camSpeedMultiplier = 1.0f;


    /// <summary>
    /// Outlines the clamp rectangle in the editor as four red edges, but only when open-space
    /// clamping is on.
    /// </summary>
    public void OnDrawGizmos()
    {
        if (openSpaceZoomBehaviour)
        {
            Gizmos.color = Color.red;
            Gizmos.DrawLine(new Vector3(minCameraClamp.x, minCameraClamp.y, 0), new Vector3(maxCameraClamp.x, minCameraClamp.y, 0));
            Gizmos.DrawLine(new Vector3(minCameraClamp.x, maxCameraClamp.y, 0), new Vector3(maxCameraClamp.x, maxCameraClamp.y, 0));
            Gizmos.DrawLine(new Vector3(minCameraClamp.x, minCameraClamp.y, 0), new Vector3(minCameraClamp.x, maxCameraClamp.y, 0));
            Gizmos.DrawLine(new Vector3(maxCameraClamp.x, minCameraClamp.y, 0), new Vector3(maxCameraClamp.x, maxCameraClamp.y, 0));

        }
    }

    void Start()
    {
        originalPos = transform.position;
        camInstance = this;
        cam = GetComponent<Camera>();
        // The layer count is cached once, so layers added to the list after Start are not moved.
        movingLayersCount = movingLayers.Count;
        lastPositionX = transform.position.x;
    }

	void Update () {
        if (ControlScript.isGamePaused)
			return;

		if(isShaking)
		{
			if(shake > 0)
			{
				// Offsets the camera by a random point within a sphere of radius shakeAmount
				// around the position saved by Shake, while shake counts down in seconds.
				transform.localPosition = originalPos + Random.insideUnitSphere * shakeAmount;
				shake -= Time.deltaTime;
			}
			else
			{
				shake = 0.0f;
				// When the time runs out, the camera snaps back to the saved position.
				transform.position = originalPos;
				isShaking = false;
			}
		}
        UpdateCaveZoom();
	}

    void LateUpdate()
    {
		// Parallax runs before the pause check, so layers still follow any camera movement while
		// the game is paused.
		UpdateMovingLayers();
		if (ControlScript.isGamePaused || helicopter == null)
			return;
        // SmoothDamp reaches the target in roughly FOLLOW_SPEED times camSpeedMultiplier seconds,
        // for example 0.75 s at a multiplier of 1, and z is pinned to -10.
        position2D = Vector2.SmoothDamp(transform.position, helicopter.position, ref dampRefSpeed, FOLLOW_SPEED * camSpeedMultiplier);
        transform.position = new Vector3(position2D.x, position2D.y, -10.0f);
        UpdateOpenSpaceZoom();
    }

    private void UpdateCaveZoom()
    {
        if (!caveZoomBehaviour)
            return;

        // Zooming in wins if both flags are set. Steps are fixed per frame, so going from 6 to 4.5
        // takes 750 frames at 0.002, and zooming back out takes 600 frames at 0.0025.
        if (isZoomingIn)
            cam.orthographicSize = Mathf.MoveTowards(cam.orthographicSize, cameraZoomedSize, 0.002f);
        else if(isZoomingOut)
            cam.orthographicSize = Mathf.MoveTowards(cam.orthographicSize, cameraDefaultSize, 0.0025f);

    }

    private void UpdateOpenSpaceZoom()
    {
        if (!openSpaceZoomBehaviour)
            return;
        currentPosition = new Vector3(Mathf.Clamp(cam.transform.position.x, minCameraClamp.x, maxCameraClamp.x), Mathf.Clamp(cam.transform.position.y, minCameraClamp.y, maxCameraClamp.y), -10f);
        cam.transform.position = currentPosition;
    }

	public static void Shake(float time, float shakeAmplitude = 0.1f)
	{
        // The amplitude is static and applies to whichever shake is running, and a new call
        // restarts the timer from the current position.
        shakeAmount = shakeAmplitude;
        camInstance.shake = time;
		camInstance.isShaking = true;
		camInstance.originalPos = camInstance.transform.position;
	}

	private void UpdateMovingLayers()
	{
		if (movingLayersCount == 0)
			return;
		// The delta is measured against the x stored on the previous call: moving from 3.0 to 3.4
		// with speedRatio 0.5 shifts that layer by 0.2.
		movingDeltaX = transform.position.x- lastPositionX;
		lastPositionX = transform.position.x;

		for(int i=0; i< movingLayersCount; i++)
		{
			var layer = movingLayers[i];
			layer.layerToMove.Translate(layer.speedRatio * movingDeltaX, 0, 0);
		}
	}
}
