/*
 * Singleton that lends out a fixed pool of tutorial hand objects; a hand counts as free while its
 * GameObject is inactive. Static hands are keyed by a byte id and can auto-hide through a timer
 * coroutine tracked in handTimers. Power-up hands are keyed by PowerUp and, every 15th frame,
 * follow the power-up's imgCurrentValue icon. They are released once the icon or hand is gone or
 * the power-up is no longer active. Releasing a hand deactivates it, which returns it to the pool.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIHelpScript : MonoBehaviour {

	public static UIHelpScript instance;



	public RectTransform[] onScreenHands;
	
	private Dictionary<byte, GameObject> activatedHands = new Dictionary<byte, GameObject>();

	private Dictionary<byte, Coroutine> handTimers = new Dictionary<byte, Coroutine>();
	
	
	
	private Dictionary<PowerUp, GameObject> powerUpHands = new Dictionary<PowerUp, GameObject> ();
	private List<PowerUp> powerUpsToRemove = new List<PowerUp>();


	void Awake(){

		// This destroys the previous UIHelpScript component, not its GameObject.
		if (instance != null)
			DestroyImmediate (instance);

		ClearAll ();
		instance = this;
	}




	void Update(){
	
		// Because work runs only every 15th frame, a followed hand can trail its icon by up to 14
		// frames.
		if (Time.frameCount % 15 != 0)
			return;

		if (powerUpHands.Count == 0)
			return;

		/// Clear everthing if powerup ran out of lifetime or active time
		/// 

		powerUpsToRemove.Clear ();

		foreach (var item in powerUpHands) {
		
			if(item.Key.imgCurrentValue == null){

				powerUpsToRemove.Add(item.Key);
				continue;
			
			}

			if(item.Value == null){

				powerUpsToRemove.Add(item.Key);
				continue;
			
			}

			if(!item.Key.isActive){

				powerUpsToRemove.Add(item.Key);
				continue;
			
			}


			if(item.Key.imgCurrentValue.transform.position != item.Value.transform.position)
				item.Value.transform.position = item.Key.imgCurrentValue.transform.position;
		
		}


		if (powerUpsToRemove.Count > 0) {
		
			foreach(var key in powerUpsToRemove){

				RemovePowerUpHand(key);
			
			}
		
		}

	}



	RectTransform GetFreeHand(){
		
		for(int i = 0, l = onScreenHands.Length; i < l; i++){
			
			if(onScreenHands[i].gameObject.activeSelf == false) return onScreenHands[i];
			
		}
		
		Debug.Log("NO free tutorial hand");
		return null;
	}



	public RectTransform ShowStaticHand(Vector2 coordinates, byte id, float time = -1){
		
		// Returns null both when this id is already shown and when no hand is free.
		if(activatedHands.ContainsKey(id) == false){
			
			RectTransform hand = GetFreeHand();
			
			if(hand != null){ 
				
				hand.gameObject.SetActive(true);
				
				hand.transform.position = coordinates;
				
				activatedHands.Add(id, hand.gameObject);
				
				if(time > 0){ 
					
					// A time of zero or less (the default is -1) keeps the hand up until
					// RemoveHand or ClearAll.
					handTimers[id] = StartCoroutine(DelayRemove(time,id));
					
				}
				
			}			
			
			return hand;
			
		}
		
		return null;


		
	}
	
	
	

	
	
	
	public void RemoveHand(byte id){
		
		if(activatedHands.ContainsKey(id)){ 
			
			activatedHands[id].SetActive(false);	
			activatedHands.Remove(id);
			
		}

		// A timed hand removed early takes its timer along, so the timer cannot hide the next hand of this id.
		if(handTimers.ContainsKey(id)){
			
			StopCoroutine(handTimers[id]);
			handTimers.Remove(id);
			
		}
		
	}


	IEnumerator DelayRemove(float time, byte id){
		
		yield return new WaitForSeconds(time);
		
		// The coroutine removes its own entry first, so RemoveHand does not StopCoroutine the
		// coroutine that is calling it.
		handTimers.Remove(id);
		RemoveHand(id);
		
	}
	
	
	
	public void ClearAll(){
		
		// Iterates over a copy of the keys because RemoveHand removes entries from activatedHands.
		foreach(var item in new List<byte>(activatedHands.Keys)){
			
			RemoveHand(item);
			
		}
		
		activatedHands.Clear();

		foreach (var item in powerUpHands.Values) {
			
			item.SetActive(false);
			
		}

		
		powerUpHands.Clear ();
		
		
		
	}

	public RectTransform ShowPowerUpHand(PowerUp powerUp){

		if (powerUp == null)
			return null;

		if (powerUpHands.ContainsKey (powerUp)) {
			Debug.Log("Already on screen power up hand");
			return null;
		}

		// Without an icon no hand is taken, so none stays registered while inactive, where
		// GetFreeHand could give it to another caller.
		if (powerUp.imgCurrentValue == null) { 


			return null;

		}

		
		RectTransform hand = GetFreeHand ();

		
		if (hand == null){ 
			
			Debug.Log("hand null");
			return null;

		}


		
		// Registered before activation; the hand stays out of the pool for as long as this entry
		// exists and the hand is active.
		powerUpHands.Add (powerUp, hand.gameObject);



		
		hand.gameObject.SetActive (true);
		
		hand.transform.position = powerUp.imgCurrentValue.transform.position;		

		return hand;


	}

	public void RemovePowerUpHand(PowerUp powerUp){

		if (powerUp == null)
			return;
		
		if (powerUpHands.ContainsKey (powerUp) == false)
			return;
		
		
		
		// The stored hand may compare equal to null after its object has been destroyed.
		GameObject hand = powerUpHands [powerUp];

		// Null could happen after scene change, because powerup manager would continue firing RemoveHand() causing exceptions
		if(hand != null)
			hand.SetActive (false);	
		
		powerUpHands.Remove (powerUp);
		
		
		
	}



}
