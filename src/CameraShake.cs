/*
 * Jitters this transform's local position at random for a set time, then puts back a pose saved in
 * Start from Camera.main's parent. Shake is a coroutine, so callers run it with StartCoroutine.
 * Each frame it moves only local x and y, and rotation is restored only at the end.
 */
using System.Collections;
using UnityEngine;

public class CameraShake : MonoBehaviour
{
    public Camera mainCamera;
    public Transform originalPosition;

    public Vector3 startPosition;
    public Quaternion startRotation;

    private void Start()
    {
        mainCamera = Camera.main;
        startPosition = mainCamera.transform.parent.localPosition;
        startRotation = mainCamera.transform.parent.localRotation;
        originalPosition = transform;
    }

    private void Update()
    {
        originalPosition = transform;
    }


    public IEnumerator Shake(float duration, float magnitude)
    {
        float elapsed = 0.0f;

        while (elapsed < duration)
        {
            elapsed += Time.deltaTime;

            float percentComplete = elapsed / duration;
            // damper stays 1 up to 75% of duration, then falls linearly: 87.5% gives 0.5 and 100%
            // gives 0.
            float damper = 1.0f - Mathf.Clamp(4.0f * percentComplete - 3.0f, 0.0f, 1.0f);

            // map value to [-1, 1]
            float x = Random.value * 2.0f - 1.0f;
            float y = Random.value * 2.0f - 1.0f;
            x *= magnitude * damper;
            y *= magnitude * damper;

            // x and y are offsets around the start pose that the shake returns to.
            transform.localPosition = startPosition + new Vector3(x, y, 0);

            yield return null;
        }

        resetCamera();
    }

    private void resetCamera()
    {
        transform.localPosition = startPosition;
        transform.localRotation = startRotation;
    }
}
