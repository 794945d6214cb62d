/*
 * Removes each spawned explosion object two seconds after it starts, so the explosions from
 * projectiles and boss defeats don't pile up.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Explosion : MonoBehaviour
{
    void Start()
    {
        StartCoroutine (DeleteExplosion());
    }

    //Destroy explosion after 2 sec
    IEnumerator DeleteExplosion()
    {
        yield return new WaitForSeconds(2f);

        Destroy(gameObject);
    }
}
