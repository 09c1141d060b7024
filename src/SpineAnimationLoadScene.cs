/*
 * Counts time on the intro. A touch, a left click or 16 seconds starts a fade-in under canvas, and
 * half a realtime second later the start scene loads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SpineAnimationLoadScene : MonoBehaviour {

	private float animationTime;
	private bool loading;

	public GameObject fadeIn;
	public Transform canvas;
	
	void Update () {
		// Once set, loading keeps later frames from starting a second load.
		if (loading) return;
		animationTime += Time.deltaTime;
		if (Input.touchCount >= 1 || Input.GetMouseButtonDown(0)) {
			StartCoroutine (LoadScene());
		} else if (animationTime >= 16f) {
			StartCoroutine (LoadScene());
		}
	}

	 IEnumerator LoadScene(){
		loading = true;
		Instantiate(fadeIn, canvas, false);
		yield return new WaitForSecondsRealtime(0.5f);
		SceneManager.LoadScene("[StartScene]");
	}
}
