using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Fades the full-screen image: FadeIn clears it, FadeOut covers the screen. Unscaled time, so a
/// paused game still fades.
/// </summary>
public class Fade : MonoBehaviour {
	public float mDuration = 0.5f;

	public void FadeIn() {
		StopAllCoroutines();
		StartCoroutine(FadeAlpha(1f, 0f));
	}

	public void FadeOut() {
		StopAllCoroutines();
		StartCoroutine(FadeAlpha(0f, 1f));
	}

	IEnumerator FadeAlpha(float from, float to) {
		Image image = GetComponent<Image>();
		for (float t = 0; t < mDuration; t += Time.unscaledDeltaTime) {
			image.color = new Color(image.color.r, image.color.g, image.color.b, Mathf.Lerp(from, to, t / mDuration));
			yield return null;
		}
		image.color = new Color(image.color.r, image.color.g, image.color.b, to);
	}
}
