/*
 * Watches the runner's x position and, 50 units before each boss distance, shows a warning panel
 * whose two stripes slide apart. At the same moment it starts the boss music fading in and fades
 * the normal music out to a pause. The gap between warnings grows with each fight.
 * warningPanelActive blocks another trigger while the animation runs, and the coroutine clears it
 * when done.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BossIncomingWarning : MonoBehaviour
{
    public Transform runner;
    public GameObject warningPanel;
    public Image topStripe;
    public Image bottomStripe;
    public Image cautionSign;
    public Text warningText;
    public float playTime = 2.5f;
    public float stripeSpeed = 200f;
    public int distanceBetweenFights = 500;

    private int bossWarningDistance;
    private int numberOfFights = 1;
    private bool warningPanelActive;
    private AudioManager audioManager;

    void Awake()
    {
        warningPanel.SetActive(false);
        bossWarningDistance = distanceBetweenFights;

        audioManager = GameObject.Find("AudioManager").GetComponent<AudioManager>();
    }

    void Update()
    {
        if (!warningPanelActive)
        {
            // The warning fires 50 units before the boss distance is reached.
            if (runner.transform.position.x > bossWarningDistance - 50)
            {
                warningPanel.SetActive(true);
                warningPanelActive = true;

                // Move stripes back into original positions
                topStripe.rectTransform.anchoredPosition = new Vector2(-500, topStripe.rectTransform.anchoredPosition.y);
                bottomStripe.rectTransform.anchoredPosition = new Vector2(500, bottomStripe.rectTransform.anchoredPosition.y);

                PlayWarning();

                // Calculate new warning distance for next fight
                numberOfFights++;
                // With distanceBetweenFights at 500, the first warning fires past x 450. The next
                // distance is 500 + 500·2 = 1500, then 1500 + 500·3 = 3000.
                bossWarningDistance = bossWarningDistance + (distanceBetweenFights * numberOfFights);
            }
        }
    }

    private void PlayWarning() 
    {
        StartCoroutine(PlayAnimation());

        audioManager.PlaySound("BossMusic", true);
        // shouldStopAfterFade is false, so NormalMusic ends paused with its volume restored, and
        // Boss toggles it back on after a win.
        audioManager.FadeOutSound("NormalMusic", false);
    }

    IEnumerator PlayAnimation()
    {
        float time = 0;
        while (time < playTime)
        {
            topStripe.transform.Translate(Vector3.left * Time.deltaTime * stripeSpeed);
            bottomStripe.transform.Translate(Vector3.right * Time.deltaTime * stripeSpeed);
            // Time is summed from Time.deltaTime, so the loop ends after about playTime seconds.
            time += Time.deltaTime;

            yield return new WaitForFixedUpdate();
        }

        warningPanel.SetActive(false);
        warningPanelActive = false;
    }
}
