/*
 * Keeps a text label at a fixed offset from its parent with its starting rotation, and can show
 * the parent player's number and color.
 */
using UnityEngine;
using TMPro;

public class PlayerTag : MonoBehaviour
{
    public bool usePlayerColor;

    private Quaternion rotation;
    public Vector3 offset;
    private TextMeshPro text;

    void Awake()
    {
        rotation = transform.rotation;
        text = GetComponent<TextMeshPro>();
    }
    private void Start()
    {
        if (usePlayerColor)
        {
            text.text = "P" + GetComponentInParent<Player>().playerNumber;
            text.color = GetComponentInParent<Player>().playerColor;
        }
    }

    /// <summary>
    /// Resetting the world rotation every frame stops the label from turning with its parent.
    /// </summary>
    void LateUpdate()
    {
        transform.rotation = rotation;
        transform.position = transform.parent.position + offset;
    }

}
