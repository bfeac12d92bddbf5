/*
 * Counts kills made close together and flags a streak at five. AddKillInRow raises the count and
 * restarts ResetStreak, so every kill pushes the five-second reset back. Update polls the count
 * each frame, sets the flag, and shows feedback once per streak through hadFeedback, which the
 * reset clears along with the count.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class KillStreak : MonoBehaviour
{
    public GameObject streakParticlePrefab;
    public GameObject textObjectPrefab;

    private int killsInRow;
    private bool killStreak;
    private bool hadFeedback;
    private int killsNeededForStreak = 5;
    private int resetTime = 5;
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

    public bool GetKillStreak()
    {
        return killStreak;
    }

    public void AddKillInRow()
    {
        killsInRow++;
        // Stopping by name only ends coroutines that were started by name, so both calls keep the
        // string form.
        StopCoroutine("ResetStreak");
        StartCoroutine("ResetStreak");
    }

    private void SpawnKillStreakFeedbackEffect()
    {
        if(streakParticlePrefab != null)
        {
            Instantiate(streakParticlePrefab, transform.position, transform.rotation);
        }

        if (textObjectPrefab != null)
        {
            GameObject newText = Instantiate(textObjectPrefab, transform.position, textObjectPrefab.transform.rotation);
            newText.GetComponent<TextMeshPro>().text = "KILLSTREAK!";
            Debug.Log("KILLSTREAK TEXT");
        }

        hadFeedback = true;
    }
}
