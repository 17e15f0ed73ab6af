using UnityEngine;

/// <summary>
/// Rotates by speed each fixed step until more than degrees in total, then jumps back to
/// startAngle.
/// </summary>
public class PeriodicRotation : MonoBehaviour {
	public float degrees;	// how many degrees to rotate
	private float angleSoFar = 0;	// how many degrees have been rotated
	public float speed;	// amount to rotate every fixed update
	public float startAngle;	// rotation angle restored after rotating
	private bool isRotating = false;

	public void StartRotation(){
		isRotating = true;
	}

	public void StopRotation(){
		isRotating = false;
		angleSoFar = 0;
		// Stopping always resets the angle, so the next start does a full turn from startAngle.
		transform.localRotation = Quaternion.Euler(0,0, startAngle);
	}

	void FixedUpdate () {
		if(isRotating){
			// Uses <=, so the total can go past degrees by up to one step.
			if(angleSoFar <= degrees){	// still rotating
				transform.Rotate(0, 0, speed);	// rotate speed degrees
				// Abs lets a negative speed turn the other way while still counting toward
				// degrees.
				angleSoFar += Mathf.Abs(speed);	// keep track of how many degrees we have rotated so far
			} else {	// done rotating
				// stop rotation
				isRotating = false;
				angleSoFar = 0;
				transform.localRotation = Quaternion.Euler(0,0, startAngle);
			}
		}
	}
}
