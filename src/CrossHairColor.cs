/*
 * At Start, this tints the SpriteRenderer with the playerColor of the Player component found on
 * this object or one of its parents.
 */
using UnityEngine;

public class CrossHairColor : MonoBehaviour
{
    Color playerColor;
    SpriteRenderer crossHair;
    void Start()
    {
        playerColor = GetComponentInParent<Player>().playerColor;
        crossHair = GetComponent<SpriteRenderer>();
        crossHair.color = playerColor;

    }

}
