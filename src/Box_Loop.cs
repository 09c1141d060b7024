using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps the stage scrolling: lays stage pieces end to end to the right, each chosen by the rates of
/// the StageRateController beside it, moves them left at mSpeed on scaled time, and removes each
/// that has passed mLeftEdge. A piece's position is its left end.
/// </summary>
public class Box_Loop : MonoBehaviour {
	public GameObject[] mStagePrefabs;
	public float mStageLength = 20f;
	public float mSpeed = 5f;
	public float mLeftEdge = -20f;
	public float mRightEdge = 40f;

	private List<Transform> mStages = new List<Transform>();

	void Update () {
		foreach (Transform stage in mStages) {
			stage.Translate(Vector3.left * mSpeed * Time.deltaTime, Space.World);
		}

		while (mStages.Count > 0 && mStages[0].position.x + mStageLength < mLeftEdge) {
			Destroy(mStages[0].gameObject);
			mStages.RemoveAt(0);
		}

		while (mStages.Count == 0 || mStages[mStages.Count - 1].position.x + mStageLength < mRightEdge) {
			float x = mStages.Count == 0 ? mLeftEdge : mStages[mStages.Count - 1].position.x + mStageLength;
			GameObject prefab = mStagePrefabs[Utils.RandomChooseStage(GetComponent<StageRateController>().GetRateArray())];
			GameObject stage = Instantiate(prefab, new Vector3(x, 0, 0), Quaternion.identity, transform) as GameObject;
			mStages.Add(stage.transform);
		}
	}
}
