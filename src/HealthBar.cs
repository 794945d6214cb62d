/*
 * Drives a boss health bar made of three images. SetupHealthBar shows the bar at a chosen y,
 * stores the maximum and fills it. UpdateHealthBar sets the front bar's width at once and starts a
 * delayed coroutine that shrinks the loss bar behind it to the same width. At zero health the bar
 * is hidden and moved back to a positive y. numberOfFights counts setups and slows the loss
 * animation in later fights.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HealthBar : MonoBehaviour
{ 
    public Image HealthBarBase;
    public Image HealthLoss;
    public Image Health;

    private float maxHealth;
    private int numberOfFights;

    public void Awake()
    {
        // By default, hide health bar.
        ChangeHealthBarState(false);
    }

    public void SetupHealthBar(int hitpoints, float yPos)
    {
        ChangeHealthBarState(true);

        // Counts setups; UpdateHealthLoss divides its step size by this count.
        numberOfFights++;

        // Boss appears on a certain side
        Vector2 pos = new Vector2(0, yPos);

        HealthBarBase.rectTransform.anchoredPosition = pos;

        // Reset health bar
        maxHealth = hitpoints;
        // Full health gives the full width of 1000.
        UpdateHealthBar(maxHealth);

        // Reset health loss scale
        HealthLoss.rectTransform.sizeDelta = Health.rectTransform.sizeDelta;
    }

    public void UpdateHealthBar(float hitpoints)
    {
        if (hitpoints <= 0) // If dead
        {
            ChangeHealthBarState(false);

            // Revert position to to top
            if (HealthBarBase.rectTransform.anchoredPosition.y < 0)
            {
                // Negating the y puts the bar back on the upper side for the next setup.
                Vector2 pos = new Vector2(0, -HealthBarBase.rectTransform.anchoredPosition.y);
                HealthBarBase.rectTransform.anchoredPosition = pos;
            }
        }
        else // Not dead yet
        {
            // Calclating health based on hitpoints
            float newWidth = (hitpoints / maxHealth) * 1000;
            // Width is the health fraction of 1000, so 9 of 12 points gives 750. The height stays
            // 55.
            Health.rectTransform.sizeDelta = new Vector2(newWidth, 55);

            // Stopping the older coroutines leaves only the newest target being chased.
            StopAllCoroutines();
            StartCoroutine(UpdateHealthLoss(new Vector2(newWidth, 55)));
        }
    }

    private void ChangeHealthBarState(bool state)
    {
        HealthBarBase.enabled = state;
        HealthLoss.enabled = state;
        Health.enabled = state;
    }

    // Coroutine to play health loss
    private IEnumerator UpdateHealthLoss(Vector2 targetWidth)
    {
        // Slight pause
        yield return new WaitForSeconds(0.6f);

        // Gradual decrease 
        while (HealthLoss.rectTransform.sizeDelta.x != targetWidth.x)
        {
            // Moves 8/numberOfFights units per physics step: 8 in fight 1, 2 in fight 4.
            // MoveTowards lands exactly on the target, which ends the loop.
            HealthLoss.rectTransform.sizeDelta = Vector2.MoveTowards(HealthLoss.rectTransform.sizeDelta, targetWidth, 8f / numberOfFights);
            yield return new WaitForFixedUpdate();
        }
    }
}
