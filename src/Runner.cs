/*
 * Moves the player at a fixed horizontal speed with a vertical speed that acts as gravity,
 * flipping that gravity when a flip was requested while on a platform. Pickups add coins,
 * obstacles end the run unless the shield object is active, and game over stops motion, shows the
 * final score, then opens the game-over panel. Other scripts change speed and gravity through two
 * properties.
 */
using UnityEngine;

public class Runner : MonoBehaviour {

    public float maxSpeed;
    public float gravityStrength;
    public GameOver gameover;

    public TrailRenderer legTrail;

    public GameObject shield;

    Rigidbody2D rb2d;
    SpriteRenderer sp2d;
    Animator anim;
    ScoreTracker score;

    PlayerHatInfo playerHat;

    AudioManager audioManager;

    bool touchingPlatform = false;
    bool isUpsideDown = false;
    bool flipRequest = false;

  public float EditSpeed{
    get{
      return maxSpeed;
    }
    set{
      maxSpeed = value;
    }
  }

  public float EditGravity{
    set{
      // Keeps the current direction: with gravityStrength at -30, assigning 55 gives -55; when
      // upside down (positive), it gives 55.
      if(gravityStrength > 0){
        gravityStrength = value;
      } else{
        gravityStrength = -value;
      }
    }
  }

  void Start() {
    // Hat ID 2 doubles speed and raises gravity by half; gravity is then negated so the runner
    // starts falling downward.
    if(PlayerPrefs.GetInt("EquippedHatID") == 2){
      maxSpeed = maxSpeed * 2;
      gravityStrength = gravityStrength * 1.5f;
    }

    gravityStrength = -gravityStrength;
    rb2d = GetComponent<Rigidbody2D>();
    sp2d = GetComponent<SpriteRenderer>();
    anim = GetComponent<Animator>();
    score = GetComponent<ScoreTracker>();
    playerHat = GetComponent<PlayerHatInfo>();
    audioManager = GameObject.Find("AudioManager").GetComponent<AudioManager>();
    audioManager.PlaySound("NormalMusic", true);
    }

    // Update is called once per frame
    void Update() {
      UpdatePlayerMovement();
      anim.SetFloat("speed", rb2d.velocity.x);
    }

    void UpdatePlayerMovement(){
      // Velocity is overwritten every frame rather than accumulated, so vertical speed is constant
      // and setting both values to 0 halts the runner.
      rb2d.velocity = new Vector2(maxSpeed,gravityStrength);

      if(touchingPlatform && flipRequest){
        audioManager.PlaySound("Jump", false);
        flipRequest = false;
        gravityStrength = -gravityStrength;
        legTrail.transform.localPosition = new Vector2(legTrail.transform.localPosition.x,
        -legTrail.transform.localPosition.y);
        isUpsideDown = !isUpsideDown;
        sp2d.flipY = isUpsideDown;
        playerHat.FlipHat();
      }
    }

    public void RequestFlip(){
      // Toggles, so a second request before landing cancels the first.
      flipRequest = !flipRequest;
    }

    // called when we die
    void GameOver(){
      maxSpeed = 0;
      gravityStrength = 0;
      score.DisplayFinalScore();
      gameover.ShowGameOver();
    }

    // called when the runner gameObject hits a trigger collider
    void OnTriggerEnter2D(Collider2D other){
      // check if this is a coin
      if(other.gameObject.tag == "Coin"){
        audioManager.PlaySound("CoinPickUp", false);
        // destroy the coin
        Destroy(other.gameObject);
        // increment the number of coins we have
        score.AddCoin();
      } else {
        // Coins are collected even with the shield up; only obstacle handling is skipped.
        if(shield.activeSelf){
          return;
        }
        if(other.gameObject.tag == "Obstacle"){
          audioManager.PlaySound("Explosion", false);
          GameOver();
        }
      }

    }

    void OnCollisionEnter2D(Collision2D other){
      if(shield.activeSelf){
        return;
      }
      if(other.gameObject.tag == "Obstacle"){
        audioManager.PlaySound("Explosion", false);
        GameOver();
      }
    }

    void OnCollisionStay2D(Collision2D other){
      if(other.gameObject.tag == "Platform"){
        anim.SetBool("touchingPlatform", true);
        touchingPlatform = true;
      }
    }

    /// <summary>
    /// Clears the flag on leaving any collider, not only platforms.
    /// </summary>
    void OnCollisionExit2D(Collision2D other){
      anim.SetBool("touchingPlatform", false);
      touchingPlatform = false;
    }
}
