/*
 * Animates pooled battery and crate objects from a world position to a UI target. Each Move call
 * takes the first inactive item from its pool, places and activates it, and starts MoveItem.
 * MoveItem spins the item and moves it toward the target until it is close, then runs the callback
 * and deactivates the item, which returns it to the pool. When the pool is empty, the call does
 * nothing and the callback never runs.
 */
using UnityEngine;
using System;
using System.Collections;

public class TutorialCollectables : MonoBehaviour {

	public static TutorialCollectables instance;
	public Transform[] batteries;
	public Transform[] crates;
	float minDistance = 1;
	float speed = 50;
	float rotationSpeed = 40;

	void Awake()
	{
		instance = this;
	}

	public void MoveCollectableBattery(Vector3 from, RectTransform target, Action callback)
	{
		Transform batteryTransform = GetFreeBattery ();
		if (batteryTransform == null)
			return;
		batteryTransform.gameObject.SetActive (true);
		batteryTransform.position = from;
		StartCoroutine (MoveItem(target, batteryTransform, callback));

	}
	public void MoveCollectableCrate(Vector3 from, RectTransform target, Action callback)
	{
		Transform crate = GetFreeCrate ();
		if (crate == null)
			return;
		crate.gameObject.SetActive (true);
		crate.position = from;
		StartCoroutine (MoveItem(target, crate, callback));

	}

	IEnumerator MoveItem(RectTransform target, Transform item, Action callback)
	{
		// Only x and y are compared, and the item moves 50 units per second but turns 40 degrees
		// per frame, so the spin speed depends on the frame rate.
		while (Vector2.Distance ((Vector2)item.position, (Vector2)target.position) > minDistance) {
			item.Rotate (0, 0, rotationSpeed);
			item.position = Vector3.MoveTowards (item.position, target.position, speed * Time.deltaTime);
			yield return new WaitForEndOfFrame ();
		}
		if (callback != null)
			callback ();
		item.gameObject.SetActive (false);
	}

	Transform GetFreeBattery()
	{
		for (int i = 0; i < batteries.Length; i++) {
			if (!batteries [i].gameObject.activeSelf) {
				return batteries [i];
			}
		}
		Debug.Log ("no free battery");
		return null;
	}
	Transform GetFreeCrate()
	{
		for (int i = 0; i < crates.Length; i++) {
			if (!crates [i].gameObject.activeSelf) {
				return crates [i];
			}
		}
		Debug.Log ("no free crate");
		return null;
	}

}
