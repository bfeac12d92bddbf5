using UnityEngine;
using TMPro;

/// <summary>
/// Counts down in game time. While running it shows the whole seconds left in the text on its own
/// object.
/// </summary>
public class Timer : MonoBehaviour
{
    private int seconds;
    private float timeLeft;
    private bool running;
    private bool started;

    public void SetTimer(int seconds)
    {
        this.seconds = seconds;
    }

    public void StartTimer()
    {
        timeLeft = seconds;
        running = true;
        started = true;
        ShowTimeLeft();
    }

    /// <summary>
    /// True once a started countdown has run out.
    /// </summary>
    public bool CheckTimer()
    {
        return started && timeLeft <= 0;
    }

    private void Update()
    {
        if (!running)
        {
            return;
        }

        timeLeft -= Time.deltaTime;
        if (timeLeft <= 0)
        {
            timeLeft = 0;
            running = false;
        }
        ShowTimeLeft();
    }

    private void ShowTimeLeft()
    {
        TextMeshProUGUI text = GetComponent<TextMeshProUGUI>();
        if (text != null)
        {
            text.text = Mathf.CeilToInt(timeLeft).ToString();
        }
    }
}
