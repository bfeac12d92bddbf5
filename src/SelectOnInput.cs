/*
 * Gives a menu gamepad focus: the first nonzero vertical input selects selectedObject, once. After
 * that, if both optional panels are assigned, it shows the arcade or deathmatch info panel to
 * match the button that currently has focus. Disabling the object resets the flag, so reopening
 * the menu selects again.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SelectOnInput : MonoBehaviour
{
    //For most menus its usefuful to just use this script.
    //Only when other values need to be set, a speciffic script should be used.

    public EventSystem eventSystem;
    public GameObject selectedObject;
    private bool selected;

    [Header("Not Required")]
    public GameObject arcadePanel;
    public GameObject deathmatchPanel;


    void Update()
    {
        CheckInput();

        if (selectedObject != null)
        {
            UpdateInfoPanel();
        }
    }

    private void CheckInput()
    {
        // GetAxisRaw reads input in either direction, and the selected flag stops later inputs
        // from snapping focus back.
        if (Input.GetAxisRaw("J_DS4_Vertical_All") != 0 && !selected)
        {
            eventSystem.SetSelectedGameObject(selectedObject);
            selected = true;
        }
    }

    private void UpdateInfoPanel()
    {
        if (selected == true && arcadePanel != null && deathmatchPanel != null)
        {
            GameObject current = eventSystem.currentSelectedGameObject;
            // Buttons are matched by GameObject name, so renaming them makes both panels stay
            // hidden.
            if (current != null && current.name == "ArcadeButton")
            {
                arcadePanel.SetActive(true);
                deathmatchPanel.SetActive(false);
            }
            else if (current != null && current.name == "DeathmatchButton")
            {
                deathmatchPanel.SetActive(true);
                arcadePanel.SetActive(false);
            }
            else
            {
                deathmatchPanel.SetActive(false);
                arcadePanel.SetActive(false);
            }
        }
    }
    private void OnDisable()
    {
        // The next time the menu is enabled, the first input selects selectedObject again.
        selected = false;
    }
}
