/*
 * Each time the object is enabled, fades the LineRenderer on it from opaque white to transparent
 * over half a second, then deactivates the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class fadeouteffect : MonoBehaviour
{

   private float fadeOutDuration = 0.5f;
   private float initialOpacity = 1;

   private float currentAlpha;
   private float speed;
   private Color c;

    void OnEnable()
    {
        // 1 / 0.5 gives 2 alpha units per second.
        speed = initialOpacity/fadeOutDuration;
        currentAlpha = initialOpacity;
        StartCoroutine(FadeOut());
    }

    IEnumerator FadeOut()
    {
        // The last frame may set alpha slightly below zero, which ends the loop.
        while (currentAlpha > 0)
        {
            currentAlpha -= speed * Time.deltaTime;
            c = new Color(1, 1, 1, currentAlpha);
            gameObject.GetComponent<LineRenderer>().startColor = c;
            gameObject.GetComponent<LineRenderer>().endColor = c;
            yield return null;
        }
        // Deactivating the object here means the next SetActive(true) runs OnEnable and the fade
        // again.
        gameObject.SetActive(false);
    }
}
