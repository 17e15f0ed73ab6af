/*
 * Fires OnClick only after the pointer stays down for holdTime seconds: OnPointerDown shows the
 * tooltip and starts a countdown coroutine, and releasing early ends the loop without firing.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class HoldButtonScript : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {
	public UnityEvent OnClick;
	public GameObject tooltip;
	private ButtonStateManager stateManager;
	private bool isPointerDown;
	private float timer;
	public float holdTime = 1;

	void Start(){
		stateManager = GetComponent<ButtonStateManager>();
	}

	public void OnPointerDown (PointerEventData eventData){
		isPointerDown = true;
		timer = holdTime; 
		StartCoroutine(HoldHandler());
		if(tooltip != null){
			tooltip.SetActive(true);
		}
	}

	public void OnPointerUp (PointerEventData eventData)
	{
		isPointerDown = false;
		timer = 0;
		if(tooltip != null){
			tooltip.SetActive(false);
		}
		if(stateManager != null){
			stateManager.OnPointerUp(null);
		}
	}

	IEnumerator HoldHandler(){
		while(isPointerDown){
			timer -= Time.deltaTime;
			if(timer <= 0){
				OnClick.Invoke();
				// Calling the release handler clears isPointerDown, so the loop exits after this
				// frame; it also hides the tooltip and resets the ButtonStateManager as a real
				// release would.
				OnPointerUp(null);
			}
			yield return new WaitForEndOfFrame();
		}
	}

}
