/*
 * Static helpers for UI objects. They switch Image and RawImage components between a grayscale
 * material and their default, turn a RectTransform's offsets into anchors, and spawn a timed
 * on-screen message. The grayscale material is loaded from Resources on first use and cached in a
 * static field. Removing grayscale assigns null, which returns the components to Unity's default
 * UI material.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_Helper
{
    private static Material _grayScaleMaterial;

    public static void MakeGrayScale(GameObject uiGameObject, bool applyToChildren = true)
    {
        SetMaterial(uiGameObject, GrayScaleMaterial, applyToChildren);
    }

    public static void RemoveGrayscale(GameObject uiGameObject, bool applyToChildren = true)
    {
        SetMaterial(uiGameObject, null, applyToChildren);
    }

    public static Material GrayScaleMaterial
    {
        get
        {
            // The material reloads whenever the cache reads as null. That includes after a failed
            // load, or after the material was destroyed, because Unity's == treats destroyed
            // objects as null.
            if (_grayScaleMaterial == null)
            {
                _grayScaleMaterial = Resources.Load<Material>("Materials/GrayScale_Mat");
            }

            return _grayScaleMaterial;
        }
    }

    /// <summary>
    /// Sets the object's own Image and RawImage first, then optionally every Image and RawImage
    /// below it. GetComponentsInChildren includes the object itself, and with true it also includes
    /// inactive descendants.
    /// </summary>
    private static void SetMaterial(GameObject uiGameObject, Material materialImage, bool includeChildren)
    {
        var image = uiGameObject.GetComponent<Image>();

        if (image != null)
        {
            image.material = materialImage;
        }

        var rawImage = uiGameObject.GetComponent<RawImage>();

        if (rawImage != null)
        {
            rawImage.material = materialImage;
        }

        if (!includeChildren)
        {
            return;
        }

        var childrenImages = uiGameObject.GetComponentsInChildren<Image>(true);
        var childrenCount = childrenImages.Length;

        if (childrenImages != null && childrenCount > 0)
        {
            for (var i = 0; i < childrenCount; i++)
            {
                childrenImages[i].material = materialImage;
            }
        }

        var childrenRawImages = uiGameObject.GetComponentsInChildren<RawImage>(true);
        var childrenRawCount = childrenRawImages.Length;

        if (childrenRawImages != null && childrenRawCount > 0)
        {
            for (var i = 0; i < childrenRawCount; i++)
            {
                childrenRawImages[i].material = materialImage;
            }
        }
    }

    /// <summary>
    /// Turns pixel offsets into anchor fractions of the parent's size, so the element stretches
    /// with its parent while keeping its current rectangle. Example: with a parent 200 wide,
    /// anchorMin.x 0 and offsetMin.x 20 give anchorMin.x 0.1, and the offsets then go to zero. The
    /// object needs a parent with a RectTransform of nonzero size.
    /// </summary>
    public static void SetStrechAnchors(GameObject uiObject)
    {
        if (uiObject != null && uiObject.GetComponent<RectTransform>() != null)
        {
            var currentRect = uiObject.GetComponent<RectTransform>();
            var parentRect = uiObject.transform.parent.GetComponent<RectTransform>();

            var oldOffsetMin = currentRect.offsetMin;
            var oldOffsetMax = currentRect.offsetMax;

            var oldMin = currentRect.anchorMin;
            var oldMax = currentRect.anchorMax;

            var parentWidth = parentRect.rect.width;
            var parentHeight = parentRect.rect.height;

            var newMin = new Vector2(oldMin.x + oldOffsetMin.x / parentWidth, oldMin.y + oldOffsetMin.y / parentHeight);
            var newMax = new Vector2(oldMax.x + oldOffsetMax.x / parentWidth, oldMax.y + oldOffsetMax.y / parentHeight);

            currentRect.anchorMin = newMin;
            currentRect.anchorMax = newMax;

            currentRect.offsetMin = new Vector2(0, 0);
            currentRect.offsetMax = new Vector2(0, 0);
        }
    }
    
    /// <summary>
    /// Instantiates the message prefab from Resources and parents it under the canvas. It then sets
    /// scale to one, because SetParent keeps the world scale by default. Finally it activates the
    /// message and passes the text, vertical position and duration to ShowMessage.
    /// </summary>
    public static void ShowScreenMessage(string text, float position_y, float time, Transform canvasTransform)
    {
        var messager = Resources.Load<GeneralMessageScript>("Prefabs/GeneralMessagePfb");

        var messageScript = Object.Instantiate(messager);

        if (messageScript == null)
        {
            Debug.Log("messageScript is null");
            return;
        }

        messageScript.transform.SetParent(canvasTransform);

        messageScript.transform.localScale = Vector3.one;

        messageScript.gameObject.SetActive(true);

        messageScript.ShowMessage(text, position_y, time);
    }
}
