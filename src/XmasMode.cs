/*
 * Holds one persistent instance that toggles hats on characters. Toggle either places tomteLuva
 * under each HatSpot object or destroys every Tomteluva-tagged object.
 */
using UnityEngine;

public class XmasMode : MonoBehaviour
{
    public static XmasMode instance;
    public bool active = false;
    public GameObject tomteLuva;

    void Awake()
    {
        // Later copies leave the static reference unchanged and are not destroyed here.
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(this);
        }
    }

    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void Toggle()
    {
        active = !active;
        if (active)
        {
            // Each HatSpot receives a new hat as a child, even if it already has one.
            GameObject[] characters = GameObject.FindGameObjectsWithTag("HatSpot");
            foreach (GameObject character in characters)        
                Instantiate(tomteLuva, character.transform);
        }
        else
        {
            GameObject[] characters = GameObject.FindGameObjectsWithTag("Tomteluva");
            foreach (GameObject character in characters)
                Destroy(character);
        }
    }
}
