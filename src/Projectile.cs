/*
 * Moves a boss projectile along a queue of waypoints toward the runner. It becomes tappable after
 * an invulnerability delay, and a tap clears its path and sends it back at the boss.
 * DecidePathToPlayer must be called after Instantiate, because movement waits for readyToMove. The
 * projectile explodes on reaching the boss while tappable, when its path runs out, or when the
 * boss turns inactive. Touching the player destroys it without an explosion.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Projectile : MonoBehaviour
{
    public Explosion explosion;

    public Sprite bombGlow;
    public Sprite friendlyGlow;

    private Transform boss;

    private AudioManager audioManager;

    private float projectileSpeed;
    private float invulnerabilityCooldown;

    private bool tappable = false;
    private bool alrTapped = false;
    private bool readyToMove = false;

    Queue<Vector2> targetQueue = new Queue<Vector2>();

    void Awake()
    {
        audioManager = GameObject.Find("AudioManager").GetComponent<AudioManager>();

        // A default value; DecidePathToPlayer replaces it.
        invulnerabilityCooldown = 0.5f;
    }
    
    void Update()
    {
        if (readyToMove)
        {
            if (boss.gameObject.activeSelf && targetQueue.Count > 0)
            {
                UpdateBombMovement();
            } else
            {
                // Projectile is destroyed in explosion if boss has stopped moving or its path has
                // ended without a hit
                audioManager.PlaySound("Explosion", false);

                Instantiate(explosion, transform.position, Quaternion.identity);

                Destroy(gameObject);
            }
        }

        // The invulnerability countdown runs even before the path is set.
        if (tappable == false)
        {
            // Times invulnerability
            invulnerabilityCooldown -= Time.deltaTime;

            if (invulnerabilityCooldown <= 0)
            {
                BecomeTappable();
            }
        } else if (alrTapped == false) // If bomb is active and there has been no successful tap
        {
            if (Input.touchCount > 0) 
            { 
                for (int i = 0; i < Input.touchCount; i++)
                {
                    // The ray is cast from the touch's world point, and CheckTappedOn decides by
                    // distance whether the hit counts as this projectile.
                    RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.GetTouch(i).position), -Vector2.up);

                    CheckTappedOn(hit);
                }
            }

            // A mouse click is checked the same way as a touch.
            if (Input.GetMouseButtonDown(0))
            {
                RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), -Vector2.up);

                CheckTappedOn(hit);
            }
        }
    }

    public bool IsTappable()
    {
        return tappable;
    }

    public void DecidePathToPlayer(Transform _target, Transform _boss, int speed, int numberOfFights)
    {
        // More frequent attacks for each fight
        if (numberOfFights < 4)
        {
            // The float range includes both ends: fight 1 gives 0.3 to 0.7 s, fight 3 gives 0.1 to
            // 0.5 s, and fight 4 or later gives 0.1 to 0.3 s.
            invulnerabilityCooldown = Random.Range(0.4f - (numberOfFights * 0.1f), 0.8f - (numberOfFights * 0.1f));
        } else
        {
            invulnerabilityCooldown = Random.Range(0.1f, 0.3f);
        }
        

        // Rnadomising speed and number of targets
        projectileSpeed = Random.Range(speed - 1f, speed + 0.2f);
        // The integer Random.Range excludes 7, so a path has 2 to 6 waypoints. The speed above
        // lies between speed-1 and speed+0.2.
        int numberOfTargets = Random.Range(2, 7);

        // Split the distance between launch pos and player into all possible target positions.
        float distance = Vector2.Distance(_target.transform.position, transform.position) / numberOfTargets;

        // Evenly spread out wriggle points.
        float xPos = transform.position.x;
        for (int i = 0; i < numberOfTargets; i++)
        {
            if (i + 1 == numberOfTargets)
            {
                // The last waypoint is where the runner was when the path was chosen.
                targetQueue.Enqueue(new Vector2(_target.transform.position.x, _target.transform.position.y));
            } else
            {
                // Intermediate waypoints start at the launch x and step left by the straight-line
                // distance share. Each has a random integer y from -10 to 9.
                targetQueue.Enqueue(new Vector2(xPos, Random.Range(-10, 10)));
                xPos -= distance;
            }
        }

        boss = _boss;
        readyToMove = true;
    }

    private void UpdateBombMovement()
    {
        // MoveTowards never overshoots, so x lands exactly on the waypoint's x and the equality
        // test below can succeed.
        transform.position = Vector2.MoveTowards(transform.position, targetQueue.Peek(), projectileSpeed * Time.deltaTime);

        // Waypoints are passed when x matches, whatever y is.
        if (transform.position.x == targetQueue.Peek().x)
        {
            targetQueue.Dequeue();
        }
    }

    private void CheckTappedOn(RaycastHit2D hit)
    {
        if (hit.transform == null)
        {
            return;
        }

        // Tapped on bomb and directs back to boss
        if (Vector2.Distance(hit.transform.position, transform.position) < 2f)
        {
            targetQueue.Clear();
            targetQueue.Enqueue(new Vector2(boss.transform.position.x, boss.transform.position.y));

            GetComponent<SpriteRenderer>().sprite = friendlyGlow;
            // Setting alrTapped stops the input checks in Update, so the return path is set only
            // once.
            alrTapped = true;
        }
    }

    private void BecomeTappable()
    {
        tappable = true;

        GetComponent<SpriteRenderer>().sprite = bombGlow;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Player")
        {
            // Missed attack
            Destroy(gameObject);
        } else if (other.gameObject.tag == "Boss" && tappable)
        {
            // Hit boss
            audioManager.PlaySound("Explosion", false);

            Instantiate(explosion, transform.position, Quaternion.identity);

            Destroy(gameObject);
        }
    }
}
