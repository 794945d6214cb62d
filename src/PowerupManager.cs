/*
 * Displays the active power-up's name and a shrinking time bar. Each pickup restarts a per-frame
 * coroutine that scales the bar by the remaining fraction until the active flag is cleared from
 * outside, and deactivation hides the elements.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class PowerupManager : MonoBehaviour{

  public Image powerupTimeBase;
  public Image timeLeft;
  public Text typeOfPowerup;
  bool powerupActive = false;

    public bool SetPowerupActive{
      set{ powerupActive = value; }
    }

    public bool PowerupIsActive{
      get{ return powerupActive; }
    }

    void Awake(){
      ChangePowerupTimeState(false);
    }

    public void SetupPowerupActive(string powerupName, float time){
      typeOfPowerup.text = powerupName;
      ChangePowerupTimeState(true);
      // Each pickup starts a new coroutine in place of any earlier one.
      StopAllCoroutines();
      StartCoroutine(UpdateTimeLeft(time));
    }

    public void DeactivatePowerup(){
      ChangePowerupTimeState(false);
    }

    void ChangePowerupTimeState(bool state){
      powerupTimeBase.enabled = state;
      timeLeft.enabled = state;
      typeOfPowerup.enabled = state;
    }

    IEnumerator UpdateTimeLeft(float time){
      float timeRemaining = time;

      // Stops only once powerupActive is set false through SetPowerupActive.
      while(powerupActive){
        // With time 5, after 2.5 seconds the bar's x scale is 0.5.
        timeLeft.rectTransform.localScale = new Vector2((timeRemaining / time), 1);
        timeRemaining -= Time.deltaTime;
        yield return new WaitForEndOfFrame();
      }
    }

}
