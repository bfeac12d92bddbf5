/*
 * Runs a trigger zone, placed under a player, that lets another player revive that player. Each
 * frame it caches the owning controller's state. While a Player-tagged collider stays inside and
 * the owner is in DeathState, it shows the prompt, sets that player's canRevive flag and points it
 * at the owner's controller. The owner being in NormalState, or the player leaving, clears the
 * prompt and the flag. In PVP mode the zone is switched off at start.
 */
using UnityEngine;

public class ReviveAreaScript : MonoBehaviour
{
    public GameObject interactText;
    private PlayerController _controller;
    private State playerState;

    // Start is called before the first frame update
    void Start()
    {
        _controller = GetComponentInParent<PlayerController>();
        if (GameManager.instance.GetGameMode() == GameManager.GameMode.PVP)
        {
            // Deactivating the object also disables its trigger, so no revive checks run in PVP.
            gameObject.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // The cached state is what the trigger callbacks below read.
        playerState = _controller.CurrentState;
    }

    private void OnTriggerStay(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            if (playerState is NormalState)
            {
                other.GetComponent<PlayerController>().canRevive = false;
                interactText.GetComponent<TMPro.TextMeshPro>().text = string.Empty;
            }
            if (playerState is DeathState && other.CompareTag("Player"))
            {
                interactText.GetComponent<TMPro.TextMeshPro>().text = "Hold (X) to Revive";
                interactText.SetActive(true);
                other.GetComponent<PlayerController>().canRevive = true;
                // The reviving player needs this reference to know whose controller to revive.
                other.GetComponent<PlayerController>().otherPlayerController = _controller;

                // The prompt changes once the reviver's own controller, not the owner's, has
                // entered ReviveState.
                if (other.GetComponent<PlayerController>().CurrentState is ReviveState)
                {
                    interactText.GetComponent<TMPro.TextMeshPro>().text = "Reviving";
                }

            }
        }
    }
    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            interactText.GetComponent<TMPro.TextMeshPro>().text = string.Empty;
            other.GetComponent<PlayerController>().canRevive = false;
        }
    }
}
