/*
 * Moves one background piece left by speed units per second each frame, and lets callers freeze it
 * or bring back the Inspector speed.
 */
using UnityEngine;

public class Background : MonoBehaviour
{
    private float speed;

    public float originalSpeed = 10f;

    void Start()
    {
        // Speed is copied at Start so that StopBackgroundMoving(false) can restore originalSpeed
        // after a freeze.
        speed = originalSpeed;
    }

    void Update()
    {
        transform.Translate(Vector3.left * Time.deltaTime * speed);
    }

    public void StopBackgroundMoving(bool shouldStop)
    {
        if (shouldStop)
        {
            speed = 0;
        } else
        {
            speed = originalSpeed;
        }
    }
}
