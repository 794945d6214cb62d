/*
 * Shows a boss-cleared panel that blinks its text and icon twice, playing a coin sound on each
 * blink. It then holds, fades everything to 0.1 alpha over fadeDuration, and hides the panel. The
 * waits add up to 1.2 s before the fade starts. ResetPanel puts the alphas back afterwards so the
 * next showing looks the same.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BossClear : MonoBehaviour
{
    public GameObject Panel;
    public Text text;
    public Image icon;
    public float fadeDuration = 2f;

    private Image background;
    private AudioManager audioManager;

    void Awake()
    {
        background = Panel.GetComponent<Image>();
        audioManager = GameObject.Find("AudioManager").GetComponent<AudioManager>();
    }

    public void ShowBossClear()
    {
        Panel.SetActive(true);
        
        StartCoroutine(FadePanel());
    }

    IEnumerator FadePanel()
    {
        // ignoreTimeScale is false, so these fades follow scaled game time.
        text.CrossFadeAlpha(0, 0.1f, false);
        icon.CrossFadeAlpha(0, 0.1f, false);
        audioManager.PlaySound("CoinPickUp", false);

        yield return new WaitForSeconds(0.1f);
        
        text.CrossFadeAlpha(1, 0.1f, false);
        icon.CrossFadeAlpha(1, 0.1f, false);

        yield return new WaitForSeconds(0.2f);

        text.CrossFadeAlpha(0, 0.1f, false);
        icon.CrossFadeAlpha(0, 0.1f, false);
        audioManager.PlaySound("CoinPickUp", false);

        yield return new WaitForSeconds(0.1f);

        text.CrossFadeAlpha(1, 0.1f, false);
        icon.CrossFadeAlpha(1, 0.1f, false);

        yield return new WaitForSeconds(0.8f);

        // The panel fades to 0.1 rather than 0, and the panel is then hidden outright by
        // ResetPanel.
        background.CrossFadeAlpha(0.1f, fadeDuration, false);
        text.CrossFadeAlpha(0.1f, fadeDuration, false);
        icon.CrossFadeAlpha(0.1f, fadeDuration, false);

        yield return new WaitForSeconds(fadeDuration);

        ResetPanel();
    }

    void ResetPanel()
    {
        Panel.SetActive(false);
        // The background goes back to half alpha and the text and icon to full, ready for the next
        // ShowBossClear.
        background.CrossFadeAlpha(0.5f, .1f, false);
        text.CrossFadeAlpha(1, 0.1f, false);
        icon.CrossFadeAlpha(1, 0.1f, false);
    }
}
