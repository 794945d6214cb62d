using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Turns on the child power-up object whose tag matches a picked-up Powerup and drives the timer
/// bar through the manager.
/// </summary>
public class PowerUpDetector : MonoBehaviour{

  public PowerupManager manager;

  public GameObject[] powerups;
  public float[] powerupsLength;
  public string[] powerupNames;
  private AudioManager audioManager;
  GameObject activePowerup;

    void Awake(){
      audioManager = GameObject.Find("AudioManager").GetComponent<AudioManager>();
    }

    void Update(){
      // A power-up switches itself off when its own timer runs out; this notices that and hides
      // the timer UI.
      if(activePowerup != null && !activePowerup.activeSelf){
        activePowerup = null;
        // The flag must drop before DeactivatePowerup so the timer coroutine's loop ends.
        manager.SetPowerupActive = false;
        manager.DeactivatePowerup();
      }
    }

    public float GetPowerupLength(int index){
      return powerupsLength[index];
    }

    // called when the car gameObject hits a trigger collider
    void OnTriggerEnter2D(Collider2D other){
        // check if what we hit is a powerup
        if(other.GetComponent<Powerup>()){
          // iterate through power ups array
          for(int i = 0; i < powerups.Length; ++i){
            // check if our tags match
            if(powerups[i].gameObject.tag == other.gameObject.tag){
              // turn on the powerup gameObject
              powerups[i].SetActive(true);
              // Only the most recent pickup is tracked; a second pickup replaces the first.
              activePowerup = powerups[i];
              manager.SetPowerupActive = true;
              manager.SetupPowerupActive(powerupNames[i], powerupsLength[i]);
              break;
            }
          }

          // The sound plays even when no tag matched, so an unmatched power-up still sounds but
          // does nothing.
          audioManager.PlaySound("PowerPickUp", false);
        }
    }

}
