/*
 * Runs at launch. It wipes saved preferences when the built-in version is newer than the stored
 * one, then asks the server whether an update is needed. If none is, it sends a first-launch
 * analytics event, keeps mStaticHolder across scene loads and opens the intro scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Analytics;
using Newtonsoft.Json;
using System;

public class StartUp : MonoBehaviour {

	public int version;
	public GameObject mStaticHolder;

	private void Awake() {
		int storedVersion = PlayerPrefs.GetInt("version code", 0);
		// Raising version clears every PlayerPrefs key, the first-start flag and coin total
		// included, so the next start counts as a first launch again.
		if(version > storedVersion) {
			PlayerPrefs.DeleteAll();
			PlayerPrefs.SetInt("version code", version);
		}
	}

	void Start () {
		RequestCheckUpdate body = new RequestCheckUpdate(string.Empty, new RequestParam(version));
		Network.Instance.Request(body, OnCheckUpdateResponse, null);
	}
	
	private void OnCheckUpdateResponse(string data, int code, object obj) {
		ResponseBody<ResponseCheckUpdateParam> response = JsonConvert.DeserializeObject<ResponseBody<ResponseCheckUpdateParam>>(data);
		// Only code 0 with need_update false starts the game; any other result is just logged and
		// the scene stays open.
		if(code == 0) {
			if(!response.response.need_update) {
				StartGame();
			} else {
				Debug.LogError("need update");
			}
		} else {
			Debug.LogError("ERRRRROR:" + code);
		}
	}

	private void StartGame() {
		// The flag is set as the event is sent, so at most one first-launch event goes out until
		// preferences are wiped.
		if(PlayerPrefs.GetInt("first_start_up", 0) != 1) {
			PlayerPrefs.SetInt("first_start_up", 1);
			if(Application.platform.Equals(RuntimePlatform.IPhonePlayer)) {
				Analytics.CustomEvent("FirstIphone");
			} else if(Application.platform.Equals(RuntimePlatform.Android)) {
				Analytics.CustomEvent("FirstAndroid");
			} else {
				Analytics.CustomEvent("FirstOthers");
			}
		}
		DontDestroyOnLoad(mStaticHolder);
		SceneManager.LoadScene("[IntroScene]");
	}

	private void FirstIphone() {

	}

	private void FirstAndroid() {

	}

	private void FirstOthers() {
		
	}
}
