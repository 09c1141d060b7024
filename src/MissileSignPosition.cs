/*
 * Each frame, puts the sign 70 pixels left of the right edge, at mPos's screen height measured
 * from the center.
 */
using UnityEngine;

public class MissileSignPosition : MonoBehaviour {

    public Vector3 mPos;

	void Start () {
	}
	
	void Update () {

        Vector3 scr = Camera.main.WorldToScreenPoint(mPos);
        float y = scr.y - Camera.main.pixelHeight / 2;
        transform.localPosition = new Vector3(Camera.main.pixelWidth / 2 - 70, y + 20, 0);
	}
}
