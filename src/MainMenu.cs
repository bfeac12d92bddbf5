/*
 * Menu button handlers: two load a scene by name, one for each game mode, and one quits the
 * application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour
{
    public void PlayArcade()
    {
        SceneManager.LoadScene("Bootstrap");
    }

    public void PlayDeathmatch()
    {
        SceneManager.LoadScene("Lobby_PVP");
    }

    public void QuitGame()
    {
        Application.Quit();
        Debug.Log("QUIT GAME");
    }
}
