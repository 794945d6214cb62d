/*
 * Hooks for UI buttons that find the shared AudioManager by object name and play the click or
 * return sound without a fade.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonSounds : MonoBehaviour
{
    private AudioManager audioManager;

    void Awake()
    {
        audioManager = GameObject.Find("AudioManager").GetComponent<AudioManager>();
    }

    public void PlayButtonClick()
    {
        audioManager.PlaySound("ButtonClick", false);
    }

    public void PlayReturnClick()
    {
        audioManager.PlaySound("ReturnClick", false);
    }
}
