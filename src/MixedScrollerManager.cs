/*
 * Shares one drag between a vertical ScrollRect and a nested horizontal ScrollerSnap: each drag
 * starts as horizontal and is forwarded to the snap, and on the second drag event the latest
 * movement decides whether vertical scrolling takes over. Update also shows a scroll-down button
 * near the top and can damp the view smoothly to the bottom.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MixedScrollerManager : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler {
	public ScrollerSnap scrollSnapHorizontal;
	private RectTransform horizontalRectTransform;
	private ScrollRect scrollView;
	private Vector2 previousCoordinates;
	private Vector3 delta;
	private int updatesCounter;
	/// <summary>
	/// Direction is judged at the second OnDrag from the movement since the first one; for example,
	/// 5 px across and 12 px down turns vertical scrolling on.
	/// </summary>
	private int updatesThreshold = 2;
	private float refSpeed = 0;
	private float timeDamp = 0.6f;
	[System.NonSerialized]private bool isScrollingDown = false;
	public GameObject scrollDownButton;

	void OnEnable(){
		if(scrollView == null){
			scrollView = GetComponent<ScrollRect>();
		}
		scrollView.vertical = false;
		if(horizontalRectTransform == null){
			horizontalRectTransform = scrollSnapHorizontal.MainScrollRect.GetComponent<RectTransform>();
		}
	}

	public void OnBeginDrag (PointerEventData eventData)
	{
		isScrollingDown = false;
		if(scrollSnapHorizontal.isAutosliding){
			scrollView.vertical = true;
		} else {
			scrollView.vertical = false;
			scrollSnapHorizontal.OnBeginDrag(eventData);
		}
		updatesCounter = 0;
		previousCoordinates = eventData.position;
	}

	public void OnDrag (PointerEventData eventData)
	{
		if(scrollSnapHorizontal.isAutosliding){
			scrollView.vertical = true;
		}
		updatesCounter++;
		if(updatesCounter == updatesThreshold){
			delta = eventData.position - previousCoordinates;
			scrollView.vertical = Mathf.Abs(delta.x) < Mathf.Abs(delta.y) || scrollSnapHorizontal.isAutosliding;
		} else if (updatesCounter > updatesThreshold && !scrollView.vertical){
			delta = eventData.position - previousCoordinates;
			delta.y = 0;
			// While the drag is horizontal, the snap's scroll rect is moved directly by the x part
			// of each movement.
			horizontalRectTransform.localPosition += delta;
		}
		
		previousCoordinates = eventData.position;
	}

	public void OnEndDrag (PointerEventData eventData)
	{
		if(!scrollView.vertical){
			scrollSnapHorizontal.OnEndDrag(eventData);
			if(scrollSnapHorizontal.isAutosliding){
				scrollView.vertical = true;
			}
		}
	}

	public void OnScrollDownClicked(){
		refSpeed = 0;
		isScrollingDown = true;
	}

	public void DisableAutoScrolling(){
		refSpeed = 0;
		isScrollingDown = false;
	}

	void Update(){
		// verticalNormalizedPosition is 1 at the top and 0 at the bottom, so the button shows in
		// the top tenth of the range.
		if(scrollView.verticalNormalizedPosition > 0.9f){
			if(!scrollDownButton.activeSelf){
				scrollDownButton.SetActive(true);
			}
		} else if(scrollDownButton.activeSelf){
			scrollDownButton.SetActive(false);
		}

		UpdateSmoothDampScrolling();
	}

	private void UpdateSmoothDampScrolling(){
		if(!isScrollingDown){
			return;
		}
		// Close to the bottom the position is pinned to 0 and the flag is cleared, so damping
		// stops from the next frame.
		if(scrollView.verticalNormalizedPosition < 0.007){
			scrollView.verticalNormalizedPosition = 0f;
			isScrollingDown = false;
		}
		scrollView.verticalNormalizedPosition = Mathf.SmoothDamp(scrollView.verticalNormalizedPosition, 0f, ref refSpeed, timeDamp);
	}

}
