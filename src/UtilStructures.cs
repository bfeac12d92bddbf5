/*
 * Serializable pairs: a player's normal and locked sprites, and a named panel.
 */
using UnityEngine;

[System.Serializable]
public struct PlayerSprites
{
    public Sprite playerSprite;
    public Sprite lockedSprite;
}

[System.Serializable]
public struct UIPanels
{
    public string name;
    public GameObject panel;
}
