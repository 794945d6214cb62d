using UnityEngine;

/// <summary>
/// Absorbs one obstacle and then disappears, unless invincibility is on, in which case it destroys
/// every obstacle it touches.
/// </summary>
public class Shield : MonoBehaviour
{

    public PowerUpDetector detector;

    bool isInvincibile;

    float powerupLength;
    float timeLeft;

    void Awake(){
      // Index 1 must match the shield's slot in the detector's powerupsLength array.
      powerupLength = detector.GetPowerupLength(1);
      timeLeft = powerupLength;
    }

    void Update(){
      // Counts down only while active, since Update does not run on a disabled object, and not
      // while a speed-up keeps it on.
      if(!isInvincibile){
        timeLeft -= Time.deltaTime;
      }

      if(timeLeft < 0){
        gameObject.SetActive(false);
        // Reset on every deactivation so the next pickup gets the full duration.
        timeLeft = powerupLength;
      }
    }
    public void ToggleInvincibility(bool state){
      isInvincibile = state;

      if(!state){
        // Leaving invincibility restarts the full shield time, so the shield lasts a full period
        // after a speed-up ends.
        timeLeft = powerupLength;
      }
    }

    void OnTriggerEnter2D(Collider2D other){
      if(!isInvincibile){
      if(other.gameObject.tag == "Obstacle"){
        Destroy(other.gameObject);
        gameObject.SetActive(false);
        timeLeft = powerupLength;
      }
    } else {
      if(other.gameObject.tag == "Obstacle"){
        Destroy(other.gameObject);
      }
    }
    }
}
