using UnityEngine;

public class flashScript : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Destroy with a delay is called every frame, but the object is removed about one second
        // after the first call.
        Destroy(gameObject, 1);
    }
}
