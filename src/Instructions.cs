/*
 * Shows paged instruction panels that pause the game, with two saved on/off flags deciding whether
 * the general guide appears at scene start and whether the boss guide appears when requested.
 * Pages are opened by number and closed together, and opening or closing also sets the time scale.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Instructions : MonoBehaviour
{
    public GameObject instructionsPanel;
    public GameObject[] pages;

    void Start()
    {
        // A missing flag defaults to 1, so a first run shows the guide.
        if(!PlayerPrefs.HasKey("DisplayInstructions")){
          PlayerPrefs.SetInt("DisplayInstructions", 1);
        }

        if(!PlayerPrefs.HasKey("DisplayBossInstructions")){
          PlayerPrefs.SetInt("DisplayBossInstructions", 1);
        }

        if(PlayerPrefs.GetInt("DisplayInstructions") == 1){
          ShowPage(1);
        }
    }

    /// <summary>
    /// Run as a coroutine, this opens the boss page one second later if its flag is 1.
    /// </summary>
    public IEnumerator DisplayBossGuide(){
      yield return new WaitForSeconds(1f);

      if(PlayerPrefs.GetInt("DisplayBossInstructions") == 1){
        ShowPage(3);
      }
    }

    public void StopShowingInstructions(bool stopShowing){
      if(stopShowing){
        PlayerPrefs.SetInt("DisplayInstructions", 0);
      } else {
        PlayerPrefs.SetInt("DisplayInstructions", 1);
      }
    }

    public void StopShowingBossInstructions(bool stopShowing){
      if(stopShowing){
        PlayerPrefs.SetInt("DisplayBossInstructions", 0);
      } else {
        PlayerPrefs.SetInt("DisplayBossInstructions", 1);
      }
    }

    public void ShowPage(int number){
      CloseAllOpenPages();
      instructionsPanel.SetActive(true);
      // Page numbers are 1-based: ShowPage(3) opens pages[2].
      pages[number - 1].SetActive(true);
      Time.timeScale = 0;
    }

    void CloseAllOpenPages(){
      foreach(GameObject page in pages){
        if(page.activeSelf){
          page.SetActive(false);
        }
      }
    }

    public void ClosePage()
    {
        CloseAllOpenPages();
        instructionsPanel.SetActive(false);
        Time.timeScale = 1f;
    }

}
