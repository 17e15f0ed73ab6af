/*
 * Snaps a horizontal ScrollRect's content to discrete pages, each ScreenWidth + GridSpacing wide.
 * A drag end, a next/previous press or SetScreen picks a target page through SnapToScreen.
 * SnapToScreen clamps the target to the range 1 - Screens .. 0, so page indices are zero or
 * negative, records it, and sets a destination. Update then eases the content toward that
 * destination with SmoothDamp. Once the content is within 10 units, Update places it exactly,
 * toggles the next/previous buttons and fires the callbacks. sizePerScreen is set only in
 * SetScreen and CalcScreenSnap, so one of them must run before drag or button snaps use the page
 * width.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ScrollerSnap : UIBehaviour, IBeginDragHandler, IEndDragHandler {
    ScrollRect scroller;
    
    public GameObject MainScrollRect;
    public int Screens;
    public int ScreenWidth;
    public float GridSpacing;
    public float contentYCoordinate;
    public float minScrollerSpeed = 15;
    public Action<int> CallbackMethod;
    public Action<int> AboutToSnapCallback;

    float sizePerScreen;

    [HideInInspector]
    public bool isAutosliding;

    Vector2 refDampSpeed = Vector2.zero;
    public float dampTime = 0.08f;

    public float minPosition;
    public float maxPosition;

    Vector2 position;
    Vector2 destinationPosition;

    int currentScreen;

    float startCoordinate;
    public float thresholdDragDistance;

    public GameObject btnNext, btnPrevious;

    public UnityEngine.Events.UnityEvent onScreenSnap;
    public UnityEngine.Events.UnityEvent onBeginDrag;

    void OnEnable()
    {
        if (scroller == null)
            scroller = GetComponent<ScrollRect>();
    }

    public void SetScreen(int screen)
    {
        sizePerScreen = ScreenWidth + GridSpacing;

        // SetScreen takes a 1-based page number and maps it to the non-positive index, e.g. screen
        // 3 gives 1 - 3 = -2.
        SnapToScreen(1 - screen);
    }

    public void MoveNextScreen()
    {
        if (isAutosliding)
            return;

		// The next page lies further left, so the index becomes more negative; the isAutosliding
		// guard ignores presses until the current slide finishes.
		SnapToScreen(currentScreen - 1);
    }

    public void MovePreviousScreen()
    {
        if (isAutosliding)
            return;
		
		SnapToScreen(currentScreen + 1);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
		// Positive when the pointer moved left, which advances to the next page (a lower index).
		float dragDistance = startCoordinate - eventData.position.x;

		// Drags shorter than thresholdDragDistance in either direction snap back to the current
		// page.
		if (Mathf.Abs(dragDistance) >= thresholdDragDistance)
		{
			AudioManager.PlaySound(Sounds.Slide, 0.5f);
			
			if (dragDistance > 0)
				SnapToScreen(currentScreen - 1);
			else
				SnapToScreen(currentScreen + 1);
		}
		else
			SnapToScreen(currentScreen);
	}

	public void OnBeginDrag(PointerEventData eventData)
	{
		isAutosliding = false;

		startCoordinate = eventData.position.x;

		if (onBeginDrag != null)
			onBeginDrag.Invoke ();
    }


    void Update()
    {

        // Any leftover ScrollRect velocity is cancelled once the content's local x passes
        // minPosition or maxPosition.
        if (scroller.velocity.x != 0) {
			
			if (MainScrollRect.transform.localPosition.x < minPosition || MainScrollRect.transform.localPosition.x > maxPosition) { 
				
					scroller.velocity = Vector2.zero;

			}
        }


        if (isAutosliding)
        {
            MainScrollRect.transform.localPosition = Vector2.SmoothDamp(MainScrollRect.transform.localPosition, destinationPosition, ref refDampSpeed, dampTime);
            
            // SmoothDamp only approaches the target, so this 10-unit cutoff is what ends the slide
            // and lets the callbacks fire.
            if (Mathf.Abs(MainScrollRect.transform.localPosition.x - destinationPosition.x) < 10)
            {
                isAutosliding = false;
                MainScrollRect.transform.localPosition = destinationPosition;

				// Converts the non-positive index to a 1-based level, e.g. currentScreen -2 gives
				// level 3.
				int currentLevelIndex = Mathf.Abs(currentScreen) + 1;
				
                if (btnNext != null && btnPrevious != null)
                {
                    if (currentLevelIndex >= Screens)
                    {
                        btnNext.SetActive(false);
						btnPrevious.SetActive(true);
                    }
                    else if (currentLevelIndex <= 1)
                    {
                        btnNext.SetActive(true);
						btnPrevious.SetActive(false);
                    }
                    else
                    {
                        btnNext.SetActive(true);
						btnPrevious.SetActive(true);
                    }
                }

				if (CallbackMethod != null)
					CallbackMethod(currentLevelIndex);

				if (onScreenSnap != null)
					onScreenSnap.Invoke ();

            }
        }
    }

    void CalcScreenSnap()
    {
        sizePerScreen = ScreenWidth + GridSpacing;

        int screen = Mathf.RoundToInt(MainScrollRect.transform.localPosition.x / sizePerScreen + .2f);

        if (screen > 0)
            screen = 0;
        else if (screen < 1 - Screens)
            screen = 1 - Screens;

        SnapToScreen(screen);
    }

    void SnapToScreen(int screen)
    {
        // While inactive in the hierarchy, neither currentScreen nor the destination changes.
        if (!gameObject.activeInHierarchy)
            return;

        if (screen > 0)
            screen = 0;
        else if (screen < 1 - Screens)
            screen = 1 - Screens;

        currentScreen = screen;

        if (AboutToSnapCallback != null)
        {
            int currentLevelIndex = Mathf.Abs(currentScreen) + 1;

            AboutToSnapCallback(currentLevelIndex);
        }

        // ScreenWidth / 2 is integer division. For example, with ScreenWidth 600, GridSpacing 40
        // and screen -2, x = -2 * 640 - 300 = -1580.
        destinationPosition = new Vector3(screen * sizePerScreen - ScreenWidth / 2, contentYCoordinate, 0);

        isAutosliding = true;
    }
}
