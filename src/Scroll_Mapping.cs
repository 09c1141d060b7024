using UnityEngine;

/// <summary>
/// Scrolls a sky layer's texture at mSpeed offsets a second, on scaled time.
/// </summary>
public class Scroll_Mapping : MonoBehaviour {
	public float mSpeed;

	void Update () {
		Material material = GetComponent<Renderer>().material;
		material.mainTextureOffset = new Vector2(Mathf.Repeat(material.mainTextureOffset.x + mSpeed * Time.deltaTime, 1f), material.mainTextureOffset.y);
	}
}
