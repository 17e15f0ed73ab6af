/*
 * Gives a UI element press feedback. On pointer down it shrinks the target, and on release it
 * plays a sound, restores the scale and calls onClickUp with upActionParameter. Both events are
 * forwarded to a Button on the same object. In radio mode the down event is not fired and the
 * press position is recorded instead. A release close to that position resets each neighbour's
 * scale and leaves this one shrunk, so it reads as selected.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

public class ButtonStateManager : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{

    public RectTransform targetRect;
    public UnityEvent OnClickDown;
    public object upActionParameter;
    public Action<object> onClickUp;
    [NonSerialized]
    public Vector3 originalScale;
    public float scaleFactor = 0.85f;
    public bool playButtonSound = true;
    public bool returnOriginalScale = true;

    public bool radioButton;
    public List<ButtonStateManager> radioNeighbours = new List<ButtonStateManager>();
    Vector2 pointerDownPosition;
    private float minPositionDistance = 20;
    bool isClicked;

    private Button attachedButton;

    void Awake()
    {
        // Falls back to the object's own RectTransform. The scale read here in Awake is the one
        // every release returns to.
        if (targetRect == null && GetComponent<RectTransform>() != null)
        {
            targetRect = GetComponent<RectTransform>();
        }
        originalScale = targetRect.localScale;
        attachedButton = GetComponent<Button>();
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (attachedButton != null)
        {
            attachedButton.OnPointerDown(eventData);
        }
        // Without a target, the button only forwards the events: no scaling, sound or callback.
        if (targetRect == null)
        {
            return;
        }
        // With the default 0.85, a (1,1,1) scale becomes (0.85,0.85,0.85).
        targetRect.localScale = originalScale * scaleFactor;
        if (radioButton)
        {
            pointerDownPosition = eventData.position;
        }
        else if (OnClickDown != null)
        {
            OnClickDown.Invoke();
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (attachedButton != null)
        {
            attachedButton.OnPointerUp(eventData);
        }
        if (targetRect == null)
        {
            return;
        }
        if (playButtonSound)
        {
            AudioManager.PlaySound(Sounds.Button);
        }
        // A press at (100,100) released at (110,110) is about 14.1 px away, under 20, so it
        // selects. A release farther away is treated like a plain button.
        if (radioButton && Vector2.Distance(eventData.position, pointerDownPosition) < minPositionDistance)
        {
            int count = radioNeighbours.Count;
            for (int i = 0; i < count; i++)
            {
                var neighbour = radioNeighbours[i];
                neighbour.targetRect.localScale = neighbour.originalScale;
            }
        }
        else if (returnOriginalScale)
        {
            targetRect.localScale = originalScale;
        }
        // Runs on every release that reaches this point, whether it selected, restored or did
        // neither.
        if (onClickUp != null)
        {
            onClickUp(upActionParameter);
        }
    }
}
