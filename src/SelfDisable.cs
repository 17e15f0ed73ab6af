/*
 * Deactivates its GameObject once lifeTime seconds have passed since it was last enabled.
 */
using UnityEngine;

public class SelfDisable : MonoBehaviour {

	public float lifeTime = 0;
	private float timer = 0;



	void OnEnable() {

		timer = lifeTime;

	}



	// Update is called once per frame
	void Update () {

		if(timer < 0){

			timer = lifeTime;

			gameObject.SetActive(false);

		}

		timer -= Time.deltaTime;

	}



}
