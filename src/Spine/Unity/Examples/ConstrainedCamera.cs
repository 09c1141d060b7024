/*
 * Each LateUpdate eases this object toward the target position plus offset, clamped on each axis
 * to the min–max box, by the fraction smoothing × deltaTime.
 */
using UnityEngine;

namespace Spine.Unity.Examples {
	public class ConstrainedCamera : MonoBehaviour {
		public Transform target;
		public Vector3 offset;

		public Vector3 min;
		public Vector3 max;

		public float smoothing = 5f;

		void LateUpdate () {
			Vector3 newPosition = target.position + offset;

			newPosition.x = Mathf.Clamp(newPosition.x, min.x, max.x);
			newPosition.y = Mathf.Clamp(newPosition.y, min.y, max.y);
			newPosition.z = Mathf.Clamp(newPosition.z, min.z, max.z);

			transform.position = Vector3.Lerp(transform.position, newPosition, smoothing * Time.deltaTime);
		}
	}
}
