using UnityEngine;

/// <summary>
/// Hides scroll-view rows that are out of sight. A row stays active if either its top or bottom
/// midpoint lies inside the parent rect, and is deactivated only when both fall outside.
/// </summary>
public class ScrollerOptimization : MonoBehaviour {

	public RectTransform scrollViewRect;

	// Stores children transforms
	RectTransform[] childTransforms;

	public bool isActive;

	//Position for calcuating if child is outside the view
	Vector2 positionMax;

	//Position for calcuating if child is outside the view
	Vector2 positionMin;
	
	//The count
	int count;

	//The current child
	RectTransform currentRect;

	//Camera
	Camera cam;

	// Use this for initialization
	void Awake () {
		scrollViewRect = transform.parent.GetComponent<RectTransform>();
		cam = Camera.main;

		//Get the number of children
		InitChildren(transform.childCount);
	}

	/// <summary>
	/// Only the first limit children are cached, so rows added later are skipped until this runs
	/// again. limit must not exceed childCount.
	/// </summary>
	public void InitChildren(int limit){
		count = limit;
		childTransforms = new RectTransform[limit];

		for(int i =0; i < count; i++){
			childTransforms[i] = transform.GetChild(i).GetComponent<RectTransform>();
		}
	}

	public void OnScrollValueChange(){
		if(!isActive) return;

		for(int i = 0; i < count; i++){
			currentRect = childTransforms[i];

			//Calculate the max position
			positionMax = currentRect.position;
			positionMax = RectTransformUtility.WorldToScreenPoint(cam, positionMax);
			// Both edge points are built around the row centre, offset by half its rect height.
			positionMax.y += (currentRect.rect.height/2);
			positionMin = currentRect.position;
			positionMin = RectTransformUtility.WorldToScreenPoint(cam, positionMin);
			positionMin.y -= (currentRect.rect.height/2);

			if (RectTransformUtility.RectangleContainsScreenPoint(scrollViewRect, positionMax, cam) || RectTransformUtility.RectangleContainsScreenPoint(scrollViewRect,positionMin,cam)){
				if(!currentRect.gameObject.activeSelf){
					currentRect.gameObject.SetActive(true);
				}
			}else{
				if(currentRect.gameObject.activeSelf){
					currentRect.gameObject.SetActive(false);
				}
			}
		}
	}
}
