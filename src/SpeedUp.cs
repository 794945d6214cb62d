/*
 * While enabled, raises the runner's speed by 20, sets gravity to 55 and turns on an invincible
 * shield; after the power-up length it disables itself, restores the saved speed, or 0 if the boss
 * is active, and sets gravity 30.
 */
using UnityEngine;

public class SpeedUp : MonoBehaviour
{

  public Boss boss;
  public Runner runner;
  public PowerUpDetector detector;
  public Shield shield;
  float powerupLength;
  float timeLeft;
  float speed;

  void Awake(){
    powerupLength = detector.GetPowerupLength(2);
    timeLeft = powerupLength;
  }

  void OnEnable(){
    speed = runner.EditSpeed;
    ToggleShield(true);
    runner.EditSpeed = speed + 20;
    runner.EditGravity = 55;
  }

  void Update(){
    timeLeft -= Time.deltaTime;

    if(timeLeft < 0){
      gameObject.SetActive(false);
      timeLeft = powerupLength;
      if(boss.gameObject.activeSelf){
        runner.EditSpeed = 0;
        ToggleShield(false);
      } else {
        runner.EditSpeed = speed;
        ToggleShield(false);
      }
      runner.EditGravity = 30;
    }
  }

  void ToggleShield(bool state){
    shield.gameObject.SetActive(state);
    shield.ToggleInvincibility(state);
  }
}
