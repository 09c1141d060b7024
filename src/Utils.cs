/*
 * Static helpers: a weighted random index pick, a random string of digits and capital letters, an
 * MD5 hex digest, and popups built from Resources prefabs under the scene object named Canvas.
 */
using UnityEngine;
using System.Security.Cryptography;
using System.Text;
using System;
using UnityEngine.UI;
using UnityEngine.Events;

public class Utils {
	public delegate void DialogFunc();

	public static int RandomChooseStage(float[] probs) { // e.g. 0:25, 1:50, 2:25 
		float total = 0;
		foreach(float elem in probs) {
			total += elem;
		}
		// Walks the cumulative weights: for 25, 50, 25 and a draw of 0.6 the point is 60, which
		// passes 25 leaving 35 and lands in index 1.
		float randomPoint = UnityEngine.Random.value * total; 
		for (int i = 0; i < probs.Length; i++) 
		{ 
			if (randomPoint < probs[i])
			{
				return i; 
			}  
			else 
			{ 
				randomPoint -= probs[i]; 
			} 
		} 
		// Reached when the point equals the total, because Random.value can return 1; an empty
		// array gives -1.
		return probs.Length - 1; 
	}

	public static string GetRandomString(int count) {
		string result = string.Empty;
		System.Random random = new System.Random();
		for(int i =0 ; i < count; ++i) {
			int index = random.Next();
			// Values 0–9 map to '0'–'9' via +48, and 10–35 map to 'A'–'Z' via +55.
			index = index % 36;
			if(index < 10) {
				index += 48;
			} else {
				index += 55;
			}
			result += ((char) index).ToString();
		}
		return result;
	}

	public static string GetMD5(string input) {
		MD5 md5 = new MD5CryptoServiceProvider();
		byte[] inputBytes = Encoding.Default.GetBytes(input);
		byte[] outputBytes = md5.ComputeHash(inputBytes);
		// Produces 32 lowercase hex characters once the dashes are removed.
		string output = BitConverter.ToString(outputBytes).ToLower();
		output = output.Replace("-", string.Empty);
		return output;
	}

	public static void ShowDialog(string message, DialogFunc callback) {
		Transform panelHolder = GameObject.Find("Canvas").transform;
		GameObject prefab = Resources.Load<GameObject>("prefab/ui/panel dialog");
		GameObject dialog = UnityEngine.Object.Instantiate(prefab, panelHolder, false) as GameObject;
		Text text = dialog.GetComponentInChildren<Text> ();
		text.text = message;
		Button btn = dialog.GetComponentInChildren<Button>();
		// The first Button found runs callback, when one is given, and then destroys the dialog.
		btn.onClick.AddListener(delegate () {
			if(callback != null) {
				callback();
			}
			UnityEngine.Object.Destroy(dialog);
		});
	}

	public static GameObject ShowLoading() {
		Transform panelHolder = GameObject.Find("Canvas").transform;
		GameObject prefab = Resources.Load<GameObject>("prefab/ui/panel loading");
		// The caller owns the returned panel and must destroy it to remove it.
		GameObject loading = UnityEngine.Object.Instantiate(prefab, panelHolder, false) as GameObject;
		return loading;
	}
}
