// Replacement for Thinksquirrel's CameraShake: not the asset. Shake() moves its object by small
// random offsets for a moment, then puts it back where it was.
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
			Vector3 start = transform.localPosition;
			for (float t = 0; t < shakeTime; t += Time.deltaTime)
			{
				transform.localPosition = start + new Vector3(Random.Range(-amount, amount), Random.Range(-amount, amount), 0);
				yield return null;
			}
			transform.localPosition = start;
		}
	}
}
