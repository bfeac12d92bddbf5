/*
 * Heals players standing in the aura about once per second while the pickup lasts. The owner is
 * added to Players in Start, and other players join and leave through the trigger. Each frame the
 * timer grows, GiveHealth adds one health point to everyone listed below max health, and the
 * pickup timer is checked.
 */
using System.Collections.Generic;
using UnityEngine;

public class GainLife : Passive
{
    public List<GameObject> Players;

    public GameObject LifeFeedback;

    private float HealthTimer = 1f;

    public override void Start()
    {
        base.Start();
        Players.Add(gameObject.GetComponentInParent<Player>().gameObject);
        Duration = PickUpManager.instance.duration;
    }

    void Update()
    {
        HealthTimer += Time.deltaTime;
        GiveHealth();
        CheckTimer();
    }
    protected void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            Players.Add(other.gameObject);
        }
    }

    protected void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            Players.Remove(other.gameObject);
        }
    }

    private void GiveHealth()
    {
        // HealthTimer starts at 1 and is reset only when someone is healed. While everyone is full
        // it keeps growing, so the next injured player is healed at once.
        if (HealthTimer > 1f)
        {
            if (Players != null)
            {
                foreach (GameObject player in Players)
                {
                    if (player.GetComponent<Controller>().CurrentState is DeathState)
                    {
                        // A dead player is skipped; players later in the list are still healed.
                        continue;
                    }

                    if (player.GetComponent<Player>().health < player.GetComponent<Player>().maxHealth)
                    {
                        player.GetComponent<Player>().health++;
                        player.GetComponent<Player>().UpdatePlayerHealthbar();
                        UIManager.instance.SetUIHealth(player.GetComponent<Controller>().id, player.GetComponent<Player>().health, player.GetComponent<Player>().maxHealth);

                        // The feedback effect is shown only on players other than the owner and is
                        // removed after 1.5 s.
                        if (!player.Equals(gameObject.GetComponentInParent<Player>().gameObject))
                        {
                            GameObject go = Instantiate(LifeFeedback, player.transform.position, player.transform.rotation);
                            go.transform.parent = player.transform;
                            Destroy(go, 1.5f);
                        }
                        // The reset is inside the loop but the timer check is outside it, so every
                        // eligible player in this pass is still healed.
                        HealthTimer = 0;
                    }
                }
            }
        }
    }

    public override void OnDestruction()
    {
        Destroy(gameObject);
    }

    public override void SetItemType()
    {
        itemType = "Healing Aura";
    }
}
