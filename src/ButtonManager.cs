/*
 * Switches between two menu canvases, starting on the main menu, and from button clicks loads the
 * game scene or quits.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ButtonManager : MonoBehaviour
{
    public Canvas mainMenu;
    public Canvas howToPlayMenu;

    void Start()
    { 
        mainMenu.enabled = true;
        howToPlayMenu.enabled = false;
    }
    public void MainMenuClick()
    {
        mainMenu.enabled = true;
        howToPlayMenu.enabled = false;
    }

    public void HowToPlayClick()
    {
        mainMenu.enabled = false;
        howToPlayMenu.enabled = true;
    }

    public void PlayClick()
    {
        // The load is asynchronous, so the menu stays visible until the new scene replaces it.
        SceneManager.LoadSceneAsync("GameScene");
    }
    public void QuitClick()
    {
        Application.Quit();
    }
}
