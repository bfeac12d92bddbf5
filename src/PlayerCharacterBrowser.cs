using UnityEngine;

/// <summary>
/// Sits on each lobby slot's "Input" child. While a gamepad is assigned and the player is not
/// ready, each sideways push of that gamepad's left stick turns the slot's character once.
/// </summary>
public class PlayerCharacterBrowser : MonoBehaviour
{
    public int playerId;
    public int slotIndex;
    public bool playerReady;
    public int gamepadNumber;

    /// <summary>
    /// How far the stick must be pushed to count; it must come back inside before the next push.
    /// </summary>
    public float pushThreshold = 0.5f;
    private bool pushed;

    private void Update()
    {
        if (gamepadNumber == 0 || playerReady)
        {
            pushed = false;
            return;
        }

        float horizontal = Input.GetAxis("J_DS4_LeftHorizontal" + gamepadNumber);
        if (Mathf.Abs(horizontal) < pushThreshold)
        {
            pushed = false;
        }
        else if (!pushed)
        {
            pushed = true;
            UIManager.instance.ChangeSpriteInPanel(playerId, horizontal);
        }
    }
}
