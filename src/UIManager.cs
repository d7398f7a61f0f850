using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Clears the previous winner on start so a stale result is never shown.
/// </summary>
public class UIManager : MonoBehaviour
{
    public Text keysLeft;
    public Text keysLeftValue;
    // Start is called before the first frame update
    void Start()
    {
        PlayerPrefs.DeleteKey("winner");
    }

    public void DisplayRemainingKeys(int num)
    {
        keysLeft.text = "Keys left:";
        keysLeftValue.text = num.ToString();
        // Each call ends the earlier two-second timer and starts a new one, so the text stays two
        // seconds after the latest call.
        StopAllCoroutines();
        StartCoroutine(Wait());
    }

    public void ProtagWin()
    {
        EndGame("protag");
    }

    public void AntagWin()
    {
        EndGame("antag");
    }

    public IEnumerator Wait()
    {
        yield return new WaitForSeconds(2);
        keysLeft.text = "";
        keysLeftValue.text = "";
    }

    private void EndGame(string winner)
    {
        // The winner passes to the end scene through PlayerPrefs.
        PlayerPrefs.SetString("winner", winner);
        SceneManager.LoadSceneAsync("EndGameScene");
    }
}
