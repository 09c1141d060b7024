/*
 * Runs in edit mode so the inspector keeps stage rates linked. cRate holds each entry's last
 * settled mRate. When an edit moves one mRate, the difference is spread evenly over the other
 * entries in the opposite direction, clamped to 0–100. Only one change is settled per frame.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class StageRateBean {
	[Range (0, 100)]
	public float mRate;
	[HideInInspector]
	public float cRate;
}

[ExecuteInEditMode]
public class StageRateController : MonoBehaviour {
	public float mTotal;
	public bool mReset;
	public List<StageRateBean> rateList = new List<StageRateBean>();
	// Update is called once per frame
	void Update () {
		// mTotal adds cRate only for entries before the first changed one, so it is the full sum
		// only on frames with no edit.
		mTotal = 0;
		// While mReset stays true, every entry is zeroed on each frame.
		if(mReset) {
			for(int i = 0; i < rateList.Count; ++i) {
				rateList[i].mRate = 0;
				rateList[i].cRate = 0;
			}
		}
		for(int i = 0; i < rateList.Count; ++i) {
			if(rateList[i].mRate > rateList[i].cRate) {
				for(int j = 0; j < rateList.Count; ++j) {
					if(j == i) continue;
					// Example: 50/25/25 with the first raised to 60 gives a difference of 10, so
					// each other entry loses 5, giving 60/20/20. With a single entry this loop
					// runs no division.
					rateList[j].mRate = Mathf.Clamp(rateList[j].cRate - (rateList[i].mRate - rateList[i].cRate) / (rateList.Count - 1), 0, 100);
					rateList[j].cRate = rateList[j].mRate;
				}
				rateList[i].cRate = rateList[i].mRate;
				break;
			} else if(rateList[i].mRate < rateList[i].cRate) {
				for(int j = 0; j < rateList.Count; ++j) {
					if(j == i) continue;
					rateList[j].mRate = Mathf.Clamp((rateList[i].cRate - rateList[i].mRate) / (rateList.Count - 1) + rateList[j].cRate, 0, 100);
					rateList[j].cRate = rateList[j].mRate;
				}
				rateList[i].cRate = rateList[i].mRate;
				break;
			} else {
				mTotal += rateList[i].cRate;
			}
		}
	}
	public float[] GetRateArray() {
		float[] result = new float[rateList.Count];
		for(int i = 0; i < rateList.Count; ++i) {
			result[i] = rateList[i].mRate;
		}
		return result;
	}
}
