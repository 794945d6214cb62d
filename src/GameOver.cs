using UnityEngine;
using UnityEngine.SceneManagement;

public class GameOver : MonoBehaviour
{
    public GameObject gameoverPanel;
    public GameObject backgroundDimming;

    // called when we die
    public void ShowGameOver()
    {
        // Freezing time also stops Update-driven movement and timers behind the panel.
        Time.timeScale = 0f;
        gameoverPanel.SetActive(true);
        backgroundDimming.SetActive(true);
    }

    // called when we click the Restart game Button
    public void RestartGame()
    {
        // turn our time back on
        Time.timeScale = 1f;
        // load our current level again
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        // The AudioManager is found while the old scene is still current.
        FindObjectOfType<AudioManager>().StopAllSounds();

    }

    // called when we click on the menu game button
    public void BackToMenu()
    {

        // turn our time back on
        Time.timeScale = 1f;
        // load the start menu
        SceneManager.LoadScene("Start");
        // Writes the saved highscore and currency to disk before leaving.
        PlayerPrefs.Save();
        FindObjectOfType<AudioManager>().StopAllSounds();
    }


}
