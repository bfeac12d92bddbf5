using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;


// Used to check if a player gets a killstreak. This will inform other scripts that a player deserves an extra bonus.
public class KillStreakScript : MonoBehaviour
{
    public GameObject streakParticlePrefab;
    public GameObject textObjectPrefab;

    private int killsInRow;
    public bool killStreak;
    private bool hadFeedback;
    /// <summary>
    /// Five kills, each within resetTime of the previous one, give a streak.
    /// </summary>
    private int killsNeededForStreak = 5; // Amount of kills in a row to get killStreak
    /// <summary>
    /// A gap longer than this many seconds without a kill clears the streak.
    /// </summary>
    private int resetTime = 10; // This is used in a coroutin. Change this if you want a different reset time
    // Update is called once per frame
    void Update()
    {
        if (killsInRow >= killsNeededForStreak)
        {
            killStreak = true;

            if(!hadFeedback)
            {
                SpawnKillStreakFeedbackEffect();
            }
        }
        else
        {
            killStreak = false;
        }
    }

    IEnumerator ResetStreak()
    {
        yield return new WaitForSeconds(resetTime);
        killsInRow = 0;
        hadFeedback = false;
    }

	
	// Used in other scripts to get the KillStreak bool
    public bool GetKillStreak()
    {
        return killStreak;
    }
	

    // Used in other scripts to inform that a player just got a kill.
	public void AddKillInRow()
    {
        killsInRow++;
        // Restarting the coroutine by name extends the window with every kill.
        StopCoroutine("ResetStreak");
        StartCoroutine("ResetStreak");
    }

    private void SpawnKillStreakFeedbackEffect()
    {
        SoundManager.instance.PlayOneShot(SoundManager.OneShots.KillStreak ,0.3f);

        if(streakParticlePrefab != null)
        {
            Instantiate(streakParticlePrefab, transform.position, transform.rotation);
        }

        if (textObjectPrefab != null)
        {
            GameObject newText = Instantiate(textObjectPrefab, transform.position, textObjectPrefab.transform.rotation);
            newText.GetComponent<TextMeshPro>().text = "KILLSTREAK!";
        }

        // This is set so that Update does not spawn the effect again on every frame while the
        // streak lasts.
        hadFeedback = true;
    }
}
