using UnityEngine;

/// <summary>
/// Spins the object at a frame-rate independent speed in degrees per second per axis.
/// </summary>
public class Rotate : MonoBehaviour
{
    public int rotationSpeedX = 10;
    public int rotationSpeedY = 10;
    public int rotationSpeedZ = 10;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Multiplying on the right rotates about local axes.
        transform.SetPositionAndRotation(transform.position, transform.rotation * Quaternion.Euler(rotationSpeedX * Time.deltaTime, rotationSpeedY * Time.deltaTime, rotationSpeedZ * Time.deltaTime));
    }
}
