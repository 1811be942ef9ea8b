/*
 * Samples this object's position at a fixed interval in a coroutine started on Start, and stores
 * the displacement between consecutive samples in currentSpeed.
 */
using UnityEngine;
using System.Collections;

public class KeepTrackOfSpeedScript : MonoBehaviour
{
    [SerializeField]
    [Tooltip("The time, in seconds, between when we measure the object's position. Obviously the smaller this value is, the more accurate our measurement's going to be")]
    private float timeBetweenDataPoints = 0.1f;

    private Vector3 currentSpeed;

	void Start ()
    {
        StartCoroutine(KeepTrackOfSpeed());
	}

    IEnumerator KeepTrackOfSpeed()
    {
        // A random delay of up to one second staggers sampling across instances.
        yield return new WaitForSeconds(Random.value);

        Vector3 previousPosition = transform.position;
        Vector3 newPosition = transform.position;
        while (true)
        {
            newPosition = transform.position;

            // This is distance per sample interval, not per second: moving 0.5 units in 0.1 s
            // stores 0.5.
            currentSpeed = newPosition - previousPosition;
            previousPosition = newPosition;

            yield return new WaitForSeconds(timeBetweenDataPoints);
        }
    }
}
