/*
 * Shows the winner's sprite from the PlayerPrefs winner string and returns to the menu scene on
 * click.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class EndGameManager : MonoBehaviour
{
    string winner;
    public Image winnerImage;
    public Sprite protagWin, antagWin;
    // Start is called before the first frame update
    void Start()
    {
        // Any other value, or a missing key, leaves the image's own sprite in place.
        winner = PlayerPrefs.GetString("winner", "niether");
        if (winner == "protag")
        {
            winnerImage.sprite = protagWin;
        }
        else if (winner == "antag")
        {
            winnerImage.sprite = antagWin;
        }
    }

    public void MMClick()
    {
        SceneManager.LoadSceneAsync("MenuScene");
    }
}
