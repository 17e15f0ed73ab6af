/*
 * Places a masked black overlay on a button once the object is enabled. It waits until the end of
 * the frame, then builds a scale from the root transform's x scale times scaleMultiplier. It turns
 * the button's screen position into fractions of the screen. It shifts that point by half the
 * scaled mask texture size and writes _Scale, _PosX and _PosY to the material.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FixBlackShaderPosition : MonoBehaviour {

    // Black picture with transparent mask
    public Image blackBackground;
    public Transform button;
    public float scaleMultiplier = 2.5f;

    void OnEnable()
    {
        Debug.Log("OnEnable");
        StartCoroutine(WaitAndFix());
    }
    IEnumerator WaitAndFix()
    {
        // Runs after the frame is rendered, so the button's position is the one that frame used.
        yield return new WaitForEndOfFrame();
        FixResolution();
    }

    void FixResolution()
    {
        // A zero multiplier would make a zero scale, so nothing is written.
        if (blackBackground == null || button == null || scaleMultiplier == 0)
        {
            return;
        }
        float scaleFixer =  transform.root.transform.localScale.x * scaleMultiplier;
        float maskTextureWidth = blackBackground.material.GetTexture("_MaskTex").width;
        float maskTextureHeight = blackBackground.material.GetTexture("_MaskTex").height;
        // With a 512-wide mask, scale 2.5 and a 1280-wide screen: 512 * 2.5 / 1280 / 2 = 0.5 of
        // the screen width.
        float blackBackgroundScaledHalfWidth = maskTextureWidth * scaleFixer / Screen.width / 2;
        float blackBackgroundScaledHalfHeight = maskTextureHeight * scaleFixer / Screen.height / 2;
        Vector2 viewPortPos = RectTransformUtility.WorldToScreenPoint(Camera.main, button.position);
        viewPortPos.x /= Screen.width;
        viewPortPos.y /= Screen.height;
        Debug.Log("Screen.width : " + Screen.width);
        Debug.Log("Screen.height : " + Screen.height);
        Debug.Log("WorldToScreenPoint : " + RectTransformUtility.WorldToScreenPoint(Camera.main, button.position));
        Debug.Log("viewPortPos : " + viewPortPos);
        blackBackground.material.SetFloat("_Scale", scaleFixer);
        // Subtracting the half size centres the mask on the button rather than putting its corner
        // there.
        blackBackground.material.SetFloat("_PosX", viewPortPos.x - blackBackgroundScaledHalfWidth);
        blackBackground.material.SetFloat("_PosY", viewPortPos.y - blackBackgroundScaledHalfHeight);
    }
}
