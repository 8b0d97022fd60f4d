/*
 * Shakes this object's local position around a rest point that Start records. Each call restarts
 * the shake: every frame for 2 seconds it applies a new random offset of up to 1 unit on each
 * axis, then puts the object back at rest.
 */
using UnityEngine;
using System.Collections;

public class CameraShake : MonoBehaviour
{
    Vector3 myLocalPosition = Vector3.zero;

    void Start()
    {
        myLocalPosition = transform.localPosition;
    }

	public void PlayCameraShake()
	{
        transform.localPosition = myLocalPosition;
        // The object is reset to rest and any running shake is stopped first, so a new shake never
        // starts from an already shifted position.
        StopAllCoroutines();

        StartCoroutine(CameraShakeProcess(2f, 1f));
	}

    IEnumerator CameraShakeProcess(float shakeTime, float shakeSense)
    {
        float elapsed = 0f;
        while (elapsed < shakeTime)
        {
            elapsed += Time.deltaTime;

            Vector3 pos = Vector3.zero;
            pos.x = Random.Range(-shakeSense, shakeSense);
            pos.y = Random.Range(-shakeSense, shakeSense);
            pos.z = Random.Range(-shakeSense, shakeSense);
            transform.localPosition = myLocalPosition + pos;

            yield return new WaitForEndOfFrame();
        }

        transform.localPosition = myLocalPosition;
    }
}
