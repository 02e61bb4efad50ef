// Replacement for Thinksquirrel's CameraShake: not the asset. Shake() moves its object by small
// random offsets for a moment, then takes the offset back off.
using System.Collections;
using UnityEngine;

namespace Thinksquirrel.Utilities
{
	public class CameraShake : MonoBehaviour
	{
		public float amount = 0.2f;
		public float shakeTime = 0.3f;

		public void Shake() { StartCoroutine(Shaking()); }

		IEnumerator Shaking()
		{
			Vector3 offset = Vector3.zero;
			for (float t = 0; t < shakeTime; t += Time.deltaTime)
			{
				Vector3 next = new Vector3(Random.Range(-amount, amount), Random.Range(-amount, amount), 0);
				transform.localPosition = transform.localPosition - offset + next;
				offset = next;
				yield return null;
			}
			transform.localPosition = transform.localPosition - offset;
		}
	}
}
