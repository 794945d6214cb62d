/*
 * Runs the boss fight. StartBossFight freezes the runner and the backgrounds, shows the guide,
 * rolls a health pool and places the health bar on the runner's side. While the boss is active,
 * Update counts down a cooldown and launches a projectile each time it runs out. Each projectile
 * that touches the boss once its invulnerability has ended takes healthLossOnHit from the pool. At
 * zero, the boss restores the saved runner speed, resumes the backgrounds, pays coins, swaps the
 * music and deactivates itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class Boss : MonoBehaviour
{
    public Instructions instructions;
    public Projectile projectile;
    public ScoreTracker scoreTracker;

    public BossClear clearPanel;

    public GameObject explosion;
    public Transform runner;

    public BackgroundManager[] managers;

    public SpeedUp speedup;
    public Runner player;

    public GameObject chains;
    private float playerSpeed;

    public HealthBar health;

    public Button jumpButton;
    
    private Animator anim;
    private AudioManager audioManager;
    private float halfOfBossHeight;
    private float halfOfBossWidth;

    /// <summary>
    /// Counts down in Update, so the first attack comes about 2 s after the boss becomes active.
    /// </summary>
    private float attackCooldown = 2;
    private int healthPoints;
    private int healthLossOnHit;

    /// <summary>
    /// Raised at the start of each fight while it is below 19.
    /// </summary>
    private int launchSpeed = 15;
    private int numberOfFights;

    void Awake()
    {
        anim = GetComponent<Animator>();
        // Half-extents of the collider, used to pick random launch heights and explosion spots
        // inside the boss.
        halfOfBossHeight = GetComponent<BoxCollider2D>().bounds.size.y / 2;
        halfOfBossWidth = GetComponent<BoxCollider2D>().bounds.size.x / 2;

        // Health loss on hit is 3 with the hat of ID 3 equipped, otherwise 1
        if (PlayerPrefs.GetInt("EquippedHatID") == 3)
        {
            healthLossOnHit = 3;
        } else
        {
            healthLossOnHit = 1;
        }

        // Found by GameObject name, like the other scripts that use the audio manager.
        audioManager = GameObject.Find("AudioManager").GetComponent<AudioManager>();
    }

    void Update()
    {
        AttackPlayer();
    }

    public void StartBossFight(int _numberOfFights)
    {
        // Also passed to each projectile and used for the coin reward.
        numberOfFights = _numberOfFights; // Used for guide and health bar

        // Spawn boss, show boss guide
        anim.SetBool("fightStarting", true);

        jumpButton.enabled = false;

        // Stop player and boss
        if (speedup.gameObject.activeSelf)
        {
            // When the speedup object is active, 20 is taken off the speed saved for the end of
            // the fight.
            playerSpeed = player.EditSpeed - 20;
        } else
        {
            playerSpeed = player.EditSpeed;
        }

        // The runner stands still during the fight; defeat sets the speed back to the saved value
        // plus 2.
        player.EditSpeed = 0;

        StartCoroutine (instructions.DisplayBossGuide());

        // Faster launch time and launch speed for each fight
        attackCooldown = 2f;
        // The check comes before the addition, so the value can pass 19. From 15: fight 1 gives
        // 16, fight 2 gives 18, fight 3 gives 21, and then it stays.
        if (launchSpeed < 19)
        {
            launchSpeed += _numberOfFights;
        }

        // Change boss position
        GetComponent<FollowRunner>().UpdatePositionFromRunner(new Vector3(40, 0, 0));

        // Health bar
        healthPoints = Random.Range(_numberOfFights * 7, _numberOfFights * 7 + 5);
        // The integer Random.Range above excludes its upper bound, so fight 2 rolls 14 to 18
        // points. A runner below y 0 gets the bar at +300; otherwise the bar goes to -300 and the
        // chains are mirrored to match.
        if (player.transform.position.y < 0)
        {
            health.SetupHealthBar(healthPoints, 300f);
        } else
        {
            health.SetupHealthBar(healthPoints, -300f);

            // Negating both the scale y and the local y mirrors the chains across the parent's x
            // axis; defeat undoes this.
            chains.transform.localScale = new Vector2(chains.transform.localScale.x, -chains.transform.localScale.y);
            chains.transform.localPosition = new Vector2(chains.transform.localPosition.x, -chains.transform.localPosition.y);
        }

        foreach (BackgroundManager manager in managers)
        {
            manager.StopBackgroundMoving(true);
        }

        chains.SetActive(true);
        
    } 

    void AttackPlayer()
    {
        // LaunchAttack resets the cooldown before the subtraction below, so each expiry fires
        // exactly one attack.
        if (attackCooldown <= 0)
        {
            LaunchAttack();
        }

        attackCooldown -= Time.deltaTime;
    }

    void LaunchAttack()
    {
        // Launched 3 units left of the boss, at a random height within its collider.
        Vector3 launchPos = new Vector3(transform.position.x - 3, Random.Range(transform.position.y - halfOfBossHeight, transform.position.y + halfOfBossHeight), 0);
        Projectile attack = Instantiate(projectile, launchPos, Quaternion.identity);
        attack.DecidePathToPlayer(runner, transform, launchSpeed, numberOfFights);

        // After the first attack, attacks follow every 0.5 to 1.5 s.
        attackCooldown = Random.Range(0.5f, 1.5f); // setting cooldown
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Obstacle")
        {
            // A projectile counts as soon as its invulnerability time is over, whether or not it
            // was tapped.
            if (other.GetComponent<Projectile>().IsTappable())
            {
                healthPoints = healthPoints - healthLossOnHit;
                health.UpdateHealthBar(healthPoints);
                
                if (healthPoints <= 0)
                {
                    // The instant move also halts any MoveToNewPosition still easing the boss in.
                    // The jump button, disabled at the start of the fight, is enabled again.
                    GetComponent<FollowRunner>().UpdatePositionFromRunnerInstant(new Vector3(60, 0, 0));
                    jumpButton.enabled = true;

                    // Start speed up again
                    player.EditSpeed = playerSpeed + 2;

                    foreach (BackgroundManager manager in managers)
                    {
                        manager.StopBackgroundMoving(false);
                    }

                    // Explosion
                    for (int i = 0; i < 3; i++)
                    {
                        // Three explosions appear at random points inside the boss's collider box.
                        float x = Random.Range(transform.position.x - halfOfBossWidth, transform.position.x + halfOfBossWidth);
                        float y = Random.Range(transform.position.y - halfOfBossHeight, transform.position.y + halfOfBossHeight);

                        Instantiate(explosion, new Vector2(x, y), Quaternion.identity);
                    }

                    // Loot and progression
                    scoreTracker.AddCoin(10 * numberOfFights);

                    // Resetting animation
                    anim.SetBool("fightStarting", false);

                    // SFX & music
                    audioManager.FadeOutSound("BossMusic", true);
                    // The warning paused NormalMusic after fading it, with its volume restored, so
                    // toggling resumes it at its usual level.
                    audioManager.ToggleSound("NormalMusic");

                    // Boss fight cleared
                    clearPanel.ShowBossClear();

                    // Put mirrored chains back, as HealthBar puts its bar back
                    if (chains.transform.localScale.y < 0)
                    {
                        chains.transform.localScale = new Vector2(chains.transform.localScale.x, -chains.transform.localScale.y);
                        chains.transform.localPosition = new Vector2(chains.transform.localPosition.x, -chains.transform.localPosition.y);
                    }
                    chains.SetActive(false);
                    // A deactivated boss stops attacking. Projectiles still in flight see it
                    // inactive and explode in Projectile.Update.
                    gameObject.SetActive(false);
                }
            }
        }
    }
}
