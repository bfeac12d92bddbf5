using TMPro;
using UnityEngine;

public class FlashingText : MonoBehaviour
{
    public float flashSpeed;

    TextMeshProUGUI text;

    // Start is called before the first frame update
    void Start()
    {
        text = GetComponent<TextMeshProUGUI>();
    }

    // Update is called once per frame
    void Update()
    {
        // Alpha follows a sine wave; the negative half of each cycle is clamped to 0, so the text
        // stays hidden for half of each period.
        text.color = new Color(text.color.r, text.color.g, text.color.b, Mathf.Sin(Time.time * flashSpeed));
    }
}
