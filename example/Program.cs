// The start: does the Unity player's part. It loads a scene ("Game" unless told), plays the typed
// commands one a line, then saves the preferences and quits, as the player does on quitting.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

// Setup comes before LoadScene because the load looks the name up among the builders that Setup
// registers; a name with no builder still clears the old scene but builds nothing.
Scenes.Setup();
SceneManager.LoadScene(args.Length > 0 ? args[0] : "Game");
// One frame loads the scene, the next starts it.
Host.RunFrame();
Host.RunFrame();

string line;
// ReadLine gives null only at the end of input, so a file of commands piped in runs to its last
// line and then falls through to the save.
while ((line = Console.ReadLine()) != null)
{
    // Dropping empty entries makes repeated spaces harmless; a blank line gives no words, so
    // FirstOrDefault returns null and the null case skips it.
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    try
    {
        switch (words.FirstOrDefault())
        {
            case null:
                break;
            case "wait":
                // Host.Run rounds seconds times 60 to whole frames: "wait 0.5" runs 30 frames. A
                // missing word throws IndexOutOfRangeException and text that is not a number
                // throws FormatException, and both are caught below.
                Host.Run(Number(words[1]));
                break;
            case "click":
                // As in Unity, a disabled or hidden button does nothing.
                Button button = GameObject.Find(words[1])?.GetComponent<Button>();
                if (button != null && button.enabled) button.onClick.Invoke();
                // A frame runs after every click, found or not, so the effects of the listeners
                // are in place before the next command. This includes a scene load, which is done
                // at the end of a frame.
                Host.RunFrame();
                break;
            case "tap":
                // The screen point is relative to the camera's centre, one unit to one world unit,
                // and the button is held for this one frame only.
                Host.PressMouse(new Vector2(Number(words[1]), Number(words[2])));
                break;
            case "hat":
                ShowHat(int.Parse(words[1]));
                break;
            case "show":
                Show();
                break;
            default:
                Console.WriteLine("unknown command: " + line);
                break;
        }
    }
    catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
    {
        Console.WriteLine("cannot do: " + line);
    }
}
PlayerPrefs.Save();

// The invariant culture makes "2.5" read the same whatever the system's culture is.
static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

// This gives at most two decimals, without trailing zeros: 3.14159 gives "3.14" and 2 gives "2".
static string F(float value) => value.ToString("0.##", CultureInfo.InvariantCulture);

static void ShowHat(int id)
{
    HatManager shop = Object.FindObjectOfType<HatManager>();
    if (shop == null)
    {
        Console.WriteLine("no shop in this scene");
        return;
    }
    shop.DisplayHat(id);
    // The line reports the hat the shop says it shows after DisplayHat, not the id that was typed.
    int shown = shop.GetCurrentHat();
    Console.WriteLine($"hat {shown}: {string.Join(" | ", shop.GetHatInfo(shown))} (price {shop.GetHatPrice(shown)})");
}

// What the screen shows, one item a line.
static void Show()
{
    Console.WriteLine("scene " + SceneManager.GetActiveScene().name);
    foreach (Text text in Object.FindObjectsOfType<Text>().Where(t => t.enabled))
    {
        Console.WriteLine($"text {text.name}: {text.text}");
    }
    foreach (string name in Scenes.Shown.Where(n => GameObject.Find(n) != null))
    {
        Console.WriteLine("shown " + name);
    }
    Runner runner = Object.FindObjectOfType<Runner>();
    if (runner != null)
    {
        Console.WriteLine($"runner {F(runner.transform.position.x)} {F(runner.transform.position.y)}");
    }
    foreach (Projectile bomb in Object.FindObjectsOfType<Projectile>())
    {
        // The position relative to the camera is the point a tap must use to reach this bomb,
        // since the screen maps one to one onto the world around the camera.
        Vector3 screen = bomb.transform.position - Camera.main.transform.position;
        // The friendly glow is checked first, so a bomb that was sent back reads "sent back"
        // whatever IsTappable returns.
        string state = bomb.GetComponent<SpriteRenderer>().sprite == bomb.friendlyGlow ? "sent back" : bomb.IsTappable() ? "tappable" : "not tappable";
        Console.WriteLine($"bomb {F(screen.x)} {F(screen.y)} {state}");
    }
    GameObject chains = GameObject.Find("Chains");
    if (chains != null)
    {
        Console.WriteLine($"chains at y {F(chains.transform.localPosition.y)}");
    }
    HealthBar health = Object.FindObjectOfType<HealthBar>();
    if (health != null && health.Health.enabled)
    {
        Console.WriteLine($"health bar {F(health.Health.rectTransform.sizeDelta.x)} at y {F(health.HealthBarBase.rectTransform.anchoredPosition.y)}");
    }
    PowerupManager powerups = Object.FindObjectOfType<PowerupManager>();
    if (powerups != null && powerups.timeLeft.enabled)
    {
        Console.WriteLine($"powerup bar {F(powerups.timeLeft.rectTransform.localScale.x)}");
    }
    // AudioManager.instance is looked up with no null check, so Show relies on the AudioManager
    // that Scenes.Setup made before the first scene.
    foreach (Sound sound in AudioManager.instance.sounds.Where(s => s.source.isPlaying))
    {
        Console.WriteLine($"sound {sound.name} {F(sound.source.volume)}");
    }
}
