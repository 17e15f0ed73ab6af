using UnityEngine;

public class BounceEffect : MonoBehaviour {

	private double total_time;
	private Vector3 original_position;
	private float time_step = 0.1f;
	private byte status = 0;


	private Vector3 top_position = new Vector3 (0.04f,0.04f,0.04f);
	// Use this for initialization
	void Start () {
		// The bounce moves the object up 0.04 world units from its start position and back, 0.1 s
		// each way.
		original_position = this.gameObject.transform.position;
		top_position += original_position;

	}
	
	// Update is called once per frame
	void Update () {
		if (status == 0) {
			this.gameObject.transform.position = new Vector3 (original_position.x, Mathf.Lerp (original_position.y, top_position.y, (float)(total_time / time_step)), this.gameObject.transform.position.z);
			if (total_time / time_step >= 1) {
				total_time = 0;
				status++;
			}
		} else if (status == 1) {
			this.gameObject.transform.position = new Vector3 (original_position.x, Mathf.Lerp (top_position.y, original_position.y, (float)(total_time / time_step)), this.gameObject.transform.position.z);
			if (total_time / time_step >= 1) {
				total_time = 0;
				status++;
			}

		} else {
			this.gameObject.transform.position = original_position;
			// Only this component is removed, leaving the object at its start position.
			Destroy (this);
		}
		total_time += Time.deltaTime;
	}
}
