using UnityEngine;

public class SelfDestrutRobotBlinkingLight : MonoBehaviour
{
    public Light blinkingLight;
    public float blinkTime;
    float time;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Flips the light every blinkTime seconds, starting blinkTime seconds after start.
        if (Time.time > time + blinkTime)
        {
            time = Time.time;
            blinkingLight.enabled = !blinkingLight.enabled;
        }
    }
}
