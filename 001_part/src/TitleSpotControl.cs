/*
 * Fades two spot objects toward white and then deactivates each one.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class TitleSpotControl : MonoBehaviour
  {
    public Transform sp_1;
    public Transform sp_2;
    private float alpha;

    public TitleSpotControl()
    {
      this.alpha = 1f;
    }

    public virtual IEnumerator FadeIn()
    {
      StartCoroutine_Auto(SetColorAlpha(sp_1, 5.0F));
      StartCoroutine_Auto(SetColorAlpha(sp_2, 5.0F));
      // Returns at once, and the two fades continue on their own coroutines.
      return UnityRuntimeServices.EmptyEnumerator;
    }

    private IEnumerator SetColorAlpha(Transform spot, float speed)
    {
      Color currentColor = spot.renderer.material.color;
      while (currentColor != Color.white)
      {
        // Closes the fraction deltaTime*speed of the remaining gap each frame. At 60 fps with
        // speed 5, that is about 8% per frame.
        currentColor = Color.Lerp(currentColor, Color.white, Time.deltaTime * speed);
        spot.renderer.material.color = currentColor;
        yield return null;
      }
      spot.active = false;
    }

}
