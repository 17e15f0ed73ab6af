using UnityEngine;

public class BounceEffect : MonoBehaviour {

	private double total_time;
	private Vector3 original_scale;
	private float time_step = 0.1f;
	private byte status = 0;


	private Vector3 scale = new Vector3 (0.04f,0.04f,0.04f);
	// Use this for initialization
	void Start () {
		// Despite the names, this stores the start position; the bounce moves the object up 0.04
		// world units and back, 0.1 s each way.
		original_scale = this.gameObject.transform.position;
		scale += original_scale;

	}
	
	// Update is called once per frame
	void Update () {
		if (status == 0) {
			this.gameObject.transform.position = new Vector3 (original_scale.x, Mathf.Lerp (original_scale.y, scale.y, (float)(total_time / time_step)), this.gameObject.transform.position.z);
			if (total_time / time_step >= 1) {
				total_time = 0;
				status++;
			}
		} else if (status == 1) {
			this.gameObject.transform.position = new Vector3 (original_scale.x, Mathf.Lerp (scale.y, original_scale.y, (float)(total_time / time_step)), this.gameObject.transform.position.z);
			if (total_time / time_step >= 1) {
				total_time = 0;
				status++;
			}

		} else {
			this.gameObject.transform.position = original_scale;
			// Only this component is removed, leaving the object at its start position.
			Destroy (this);
		}
		total_time += Time.deltaTime;
	}
}
