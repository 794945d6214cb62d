using UnityEngine;

public class Pause : MonoBehaviour
{
    public GameObject pausePanel;
    public GameObject pauseButton;
    public GameObject backgroundDimming;

    //called when we click the pausebutton
    public void PauseGame()
    {
        Time.timeScale = 0f; // pauses the game
        ChangePausePanelState(true);
    }

    //called when we pressed the resume button
    public void UnpauseGame()
    {
        Time.timeScale = 1f; // deactivate the pause
        ChangePausePanelState(false);
    }

    void ChangePausePanelState(bool state){
      pausePanel.SetActive(state);
      backgroundDimming.SetActive(state);
      pauseButton.SetActive(!state);
    }
}
