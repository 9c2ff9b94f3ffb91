/*
 * Fades this object's alpha in or out with LeanTween, activating it first and deactivating it once
 * a fade-out ends.
 */
using UnityEngine;

public class ScreenFader : MonoBehaviour {
    public float FadeInTime;
    public float FadeOutTime;

    public void FadeIn () {
        gameObject.SetActive(true);
        LeanTween.alpha(gameObject, 1.0f, FadeInTime).setEase(LeanTweenType.easeInQuad);
    }

    public void FadeOut() {
        gameObject.SetActive(true);
        // The completion callback keeps the object active until alpha reaches zero, then hides it.
        LeanTween.alpha(gameObject, 0.0f, FadeOutTime).setEase(LeanTweenType.easeOutQuad).setOnComplete(DisableObject);
    }

    void DisableObject() {
        gameObject.SetActive(false);
    }
}
