/*
 * Tests the runner game end to end. Each test resets the saved preferences and loads a scene
 * through Load, then drives play frame by frame with Host.Run, Host.RunFrame and the RunUntil,
 * PlayTo and BeatBoss helpers. Input reaches the scripts through Click, which invokes a button's
 * listeners, and Tap, which presses the mouse over a bomb. Place drops tagged colliders into the
 * runner's path. Results are read back from the scene's objects, the HUD texts, PlayerPrefs and
 * the audio manager's sources. Engine state is static and shared, so each test starts with Load.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// The stand-in's state is static, as the engine's is.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test loads the scenes that example/ builds and plays them through the scripts.
public class GameTests
{
    /// <summary>
    /// Clears every saved preference and sets a known start: the chosen hat, music volume 0.5 and,
    /// unless guides is true, both guide flags off so that no guide pauses the run. timeScale goes
    /// back to 1 because a game over, pause or guide in an earlier test leaves it at 0. The audio
    /// manager lives on across loads, so its fades and sounds from an earlier test are stopped
    /// first. LoadScene only marks the scene as pending, so the first frame carries out the load at
    /// its end and the second plays the new scene.
    /// </summary>
    static void Load(string scene = "Game", int hat = 0, bool guides = false)
    {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetInt("EquippedHatID", hat);
        PlayerPrefs.SetFloat("MusicVolume", 0.5f);
        if (!guides)
        {
            PlayerPrefs.SetInt("DisplayInstructions", 0);
            PlayerPrefs.SetInt("DisplayBossInstructions", 0);
        }
        Time.timeScale = 1;
        // A level whose pick-ups are all over before the first fight
        Random.InitState(9);
        Scenes.Setup();
        AudioManager.instance.StopAllCoroutines();
        AudioManager.instance.StopAllSounds();
        SceneManager.LoadScene(scene);
        Host.RunFrame();
        Host.RunFrame();
    }

    /// <summary>
    /// The button is looked up by its object's name among active objects, so a hidden or missing
    /// one throws here. A disabled button is passed over, which is how the jump button's lock
    /// during the boss fight shows. The frame run afterwards lets destroys and scene loads queued
    /// by the listener take effect.
    /// </summary>
    static void Click(string name)
    {
        Button button = GameObject.Find(name).GetComponent<Button>();
        if (button.enabled) button.onClick.Invoke();
        Host.RunFrame();
    }

    static Runner Runner => Object.FindObjectOfType<Runner>();
    static float X => Runner.transform.position.x;
    static float Y => Runner.transform.position.y;
    /// <summary>
    /// Gives null rather than an error when no active object has that name.
    /// </summary>
    static string Text(string name) => GameObject.Find(name)?.GetComponent<Text>().text;
    /// <summary>
    /// GameObject.Find skips inactive objects, so this tests whether the object is active in the
    /// hierarchy, not whether it exists.
    /// </summary>
    static bool Shown(string name) => GameObject.Find(name) != null;
    /// <summary>
    /// Throws if no sound has that name, because First finds no match.
    /// </summary>
    static AudioSource Sound(string name) => AudioManager.instance.sounds.First(s => s.name == name).source;
    static Projectile[] Bombs => Object.FindObjectsOfType<Projectile>();
    /// <summary>
    /// The tests tell a sent-back bomb by its sprite having been swapped to friendlyGlow.
    /// </summary>
    static bool SentBack(Projectile bomb) => bomb.GetComponent<SpriteRenderer>().sprite == bomb.friendlyGlow;
    /// <summary>
    /// The press is given as the bomb's offset from the camera, not as its world position.
    /// </summary>
    static void Tap(Projectile bomb) => Host.PressMouse(bomb.transform.position - Camera.main.transform.position);

    /// <summary>
    /// Makes an object whose name and tag are both the given tag, with a 1 by 1 box at (x, y).
    /// Pick-ups stay triggers. Obstacles are passed trigger false, so the runner's body is blocked
    /// by them and gets collision messages, which Physics2D.Step sends only between solid
    /// colliders.
    /// </summary>
    static GameObject Place(string tag, float x, float y, bool trigger = true)
    {
        var go = new GameObject(tag) { tag = tag };
        go.transform.position = new Vector3(x, y, 0);
        go.AddComponent<BoxCollider2D>().isTrigger = trigger;
        return go;
    }

    /// <summary>
    /// Checks done before every frame and stops at the first true, or else after seconds × 60
    /// frames (600 for the default 10). It never fails on its own, so each test asserts the outcome
    /// afterwards.
    /// </summary>
    static void RunUntil(System.Func<bool> done, float seconds = 10)
    {
        for (int i = 0; i < seconds * 60 && !done(); i++) Host.RunFrame();
    }

    // On the ceiling, where the level holds no obstacles.
    static void PlayTo(float x)
    {
        // One jump flips the runner to the ceiling, and up to 90 seconds are allowed to reach x.
        // At about 10 units a second, 500 takes some 50 seconds.
        Click("jump");
        RunUntil(() => X >= x, 90);
    }

    /// <summary>
    /// Each frame taps the first bomb that is tappable and not yet sent back, one at most per
    /// frame, until no Boss is left or 60 seconds pass.
    /// </summary>
    static void BeatBoss()
    {
        RunUntil(() =>
        {
            Projectile bomb = Bombs.FirstOrDefault(b => b.IsTappable() && !SentBack(b));
            if (bomb != null) Tap(bomb);
            return Object.FindObjectOfType<Boss>() == null;
        }, 60);
    }

    [Fact]
    public void RunnerRunsOnTheFloorAndTheHudShowsDistanceAndCoins()
    {
        Load();
        Host.Run(3);
        // The runner starts near x 2 and runs 10 units a second, so 3 seconds put it at about 32.
        // The HUD shows half of x cut to an integer, so 32 reads "16 M".
        Assert.InRange(X, 31, 33);
        Assert.Equal(-4, Y, 2);
        Assert.Equal((int)X / 2 + " M", Text("Distance"));
        Assert.Equal("0", Text("Coins"));
    }

    [Fact]
    public void SectionsSpawnAheadWithPlatformsAtTheirSpawnPointsAndAreRecycledBehind()
    {
        Load();
        Section[] sections = Object.FindObjectsOfType<Section>();
        // Five sections start 50 apart from 0, and the first is empty. Each platform in a later
        // section must sit exactly on one of the first three LevelSpawns points of its section.
        Assert.Equal(new float[] { 0, 50, 100, 150, 200 }, sections.Select(s => s.transform.position.x));
        Assert.Equal("EmptySection", sections[0].gameObject.tag);
        foreach (Section section in sections.Skip(1))
        {
            var spawns = Enumerable.Range(0, 3).Select(i => section.transform.Find("LevelSpawns").GetChild(i).localPosition);
            var platforms = Enumerable.Range(0, section.transform.childCount).Select(section.transform.GetChild).Where(t => t.GetComponent<Platform>());
            Assert.NotEmpty(platforms);
            Assert.All(platforms, p => Assert.Contains(p.localPosition, spawns));
        }
        PlayTo(200);
        // Once the runner passes 200, the sections at 0, 50 and 100 have been moved to 250, 300
        // and 350, while 150 and 200 stay.
        Assert.Equal(new float[] { 150, 200, 250, 300, 350 }, Object.FindObjectsOfType<Section>().Select(s => s.transform.position.x));
    }

    [Fact]
    public void EmptySectionsStandAroundTheBossDistance()
    {
        Load();
        PlayTo(440);
        var tags = Object.FindObjectsOfType<Section>().ToDictionary(s => s.transform.position.x, s => s.gameObject.tag);
        // The sections at 500 and 550, where the boss fight begins, must be empty, while those at
        // 400, 450 and 600 are not.
        Assert.Equal(new[] { "Untagged", "Untagged", "EmptySection", "EmptySection", "Untagged" }, new float[] { 400, 450, 500, 550, 600 }.Select(x => tags[x]));
    }

    [Fact]
    public void BackgroundsScrollBehindTheCameraAndJumpAheadWhenLeftBehind()
    {
        Load();
        Transform camera = Camera.main.transform;
        float before = Object.FindObjectOfType<Background>().transform.localPosition.x;
        Host.Run(1);
        Assert.Equal(before - 5, Object.FindObjectOfType<Background>().transform.localPosition.x, 1);
        PlayTo(200);
        // After 200 units every background is still a child of the camera and none lies more than
        // 75 behind it, so those left behind have been moved ahead.
        Assert.All(Object.FindObjectsOfType<Background>(), b => Assert.Equal(camera, b.transform.parent));
        Assert.All(Object.FindObjectsOfType<Background>(), b => Assert.True(b.transform.position.x > camera.position.x - 75));
    }

    [Fact]
    public void JumpFlipsTheRunnerItsHatAndItsTrailToTheCeiling()
    {
        Load();
        Host.Run(0.2f);
        Click("jump");
        Host.Run(1);
        Assert.Equal(4, Y, 2);
        Assert.True(Sound("Jump").isPlaying);
        // The hat is found by its prefab name plus the "(Clone)" that Instantiate appends; Load
        // equipped hat 0.
        Transform hat = Runner.transform.Find("Hat0(Clone)");
        // On the ceiling the hat sits below the runner's centre and is mirrored vertically, and
        // the leg trail moves above it.
        Assert.True(hat.localPosition.y < 0 && hat.localScale.y < 0);
        Assert.True(Runner.legTrail.transform.localPosition.y > 0);
        Assert.True(Runner.GetComponent<SpriteRenderer>().flipY);
    }

    [Fact]
    public void AFlipAskedInTheAirHappensOnLanding()
    {
        Load();
        Host.Run(0.2f);
        Click("jump");
        Host.Run(0.1f);
        Click("jump");
        // Tracking the highest y over 90 frames shows that the runner reached the ceiling before
        // the second flip took it back to the floor, rather than turning in mid-air.
        float highest = Y;
        for (int i = 0; i < 90; i++)
        {
            Host.RunFrame();
            highest = System.Math.Max(highest, Y);
        }
        Assert.Equal(4, highest, 2);
        Assert.Equal(-4, Y, 2);
    }

    [Fact]
    public void ATouchedCoinIsCountedAndDestroyed()
    {
        Load();
        // The coin lies on the floor line at x 6, which the runner passes within a second.
        GameObject coin = Place("Coin", 6, -4);
        Host.Run(1);
        Assert.Equal("1", Text("Coins"));
        // The implicit bool is false once the object has been destroyed at the end of a frame.
        Assert.False(coin);
        Assert.True(Sound("CoinPickUp").isPlaying);
    }

    [Fact]
    public void AnObstacleEndsTheRunAndSavesHighscoreAndCurrency()
    {
        Load();
        PlayerPrefs.SetInt("Currency", 5);
        Place("Coin", 5, -4);
        // The solid obstacle spans x 8.5 to 9.5 at floor height, so the runner is stopped short of
        // it. Its x there, halved as the HUD does, gives 3 or 4 M.
        Place("Obstacle", 9, -4.5f, false);
        Host.Run(1);
        int distance = PlayerPrefs.GetInt("Highscore");
        Assert.InRange(distance, 3, 4);
        Assert.Equal(0, Time.timeScale);
        Assert.True(Shown("GameOverPanel"));
        Assert.Equal($"Current Distance: {distance} M", Text("FinalDistance"));
        Assert.Equal($"Highscore: {distance} M (NEW!)", Text("Highscore"));
        Assert.Equal("Currency Earned: 1", Text("CurrencyEarned"));
        // The 5 saved before the run plus the one coin taken on the way.
        Assert.Equal(6, PlayerPrefs.GetInt("Currency"));
    }

    [Fact]
    public void AHighscoreNotBeatenIsKeptAndShownWithoutNew()
    {
        Load();
        // A highscore of 1000 is far past any distance this run reaches, so it must survive the
        // game over unchanged.
        PlayerPrefs.SetInt("Highscore", 1000);
        Place("Obstacle", 9, -4.5f, false);
        Host.Run(1);
        Assert.Equal("Highscore: 1000 M", Text("Highscore"));
        Assert.Equal(1000, PlayerPrefs.GetInt("Highscore"));
    }

    [Fact]
    public void RestartReloadsTheGameAndMenuLoadsStartAndSaves()
    {
        Load();
        Place("Obstacle", 9, -4.5f, false);
        Host.Run(1);
        Click("restart");
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
        Assert.Equal(1, Time.timeScale);
        // Reloading puts the runner back at its start, near x 2, with time running again.
        Assert.Equal(2, X, 1);
        Assert.False(Sound("Explosion").isPlaying);
        // With the file gone, finding Highscore in it below proves that a save happened after this
        // point.
        File.Delete("PlayerPrefs.txt");
        Place("Obstacle", 9, -4.5f, false);
        Host.Run(1);
        Click("menu");
        Assert.Equal("Start", SceneManager.GetActiveScene().name);
        Assert.Contains("Highscore=", File.ReadAllText("PlayerPrefs.txt"));
        Assert.False(Sound("Explosion").isPlaying);
    }

    [Fact]
    public void PauseStopsTheGameUntilResumed()
    {
        Load();
        Click("pause");
        float x = X;
        Host.Run(1);
        Assert.Equal(x, X);
        Assert.True(Shown("PausePanel") && Shown("Dimming") && !Shown("pause"));
        Click("resume");
        Host.Run(1);
        // At 10 units a second, one second after resuming must move the runner more than 9.
        Assert.True(X > x + 9);
        Assert.False(Shown("PausePanel") || Shown("Dimming"));
    }

    [Fact]
    public void TheGuideShowsOnTheFirstRunAndPausesUntilClosed()
    {
        Load(guides: true);
        Assert.True(Shown("Page1"));
        Assert.Equal(0, Time.timeScale);
        // Ticking dontshow before closing is what stores 0 under DisplayInstructions.
        Click("dontshow");
        Click("next");
        Assert.True(Shown("Page2") && !Shown("Page1"));
        Click("close");
        Assert.False(Shown("InstructionsPanel"));
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(0, PlayerPrefs.GetInt("DisplayInstructions"));
    }

    [Fact]
    public void TheBossGuideShowsOneSecondIntoTheFight()
    {
        Load();
        PlayerPrefs.SetInt("DisplayBossInstructions", 1);
        // An x of 500.2 is just past the start of the fight, and the guide must appear between 0.9
        // and 1.1 seconds later.
        PlayTo(500.2f);
        Host.Run(0.9f);
        Assert.False(Shown("Page3"));
        Host.Run(0.2f);
        Assert.True(Shown("Page3"));
        Assert.Equal(0, Time.timeScale);
        Click("dontshowboss");
        Click("close");
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(0, PlayerPrefs.GetInt("DisplayBossInstructions"));
    }

    [Fact]
    public void APickedUpShieldShowsItsNameAndTimeBarUntilItEnds()
    {
        Load();
        // Powerup is added by hand because Place gives only a tagged collider.
        Place("Shield", 6, -4).AddComponent<Powerup>();
        Host.Run(1);
        PowerupManager manager = Object.FindObjectOfType<PowerupManager>();
        Assert.True(Runner.shield.activeSelf);
        Assert.True(Sound("PowerPickUp").isPlaying);
        Assert.Equal("Shield", manager.typeOfPowerup.text);
        Assert.True(manager.typeOfPowerup.enabled && manager.timeLeft.enabled);
        // The bar shrinks along x as the shield runs down, so a moment after pickup its scale is
        // between 0.8 and 0.95.
        Assert.InRange(manager.timeLeft.rectTransform.localScale.x, 0.8f, 0.95f);
        Host.Run(5);
        Assert.False(Runner.shield.activeSelf);
        Assert.False(manager.typeOfPowerup.enabled || manager.timeLeft.enabled);
    }

    [Fact]
    public void AShieldTakesOneObstacleAndTheNextEndsTheRun()
    {
        Load();
        Place("Shield", 6, -4).AddComponent<Powerup>();
        // The shield destroys the first obstacle at 12 and goes off, so the second at 16 ends the
        // run within the next second.
        GameObject first = Place("Obstacle", 12, -4.5f, false);
        Place("Obstacle", 16, -4.5f, false);
        Host.Run(1.2f);
        Assert.False(first);
        Assert.False(Runner.shield.activeSelf);
        Assert.Equal(1, Time.timeScale);
        Host.Run(1);
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void ASpeedUpAddsSpeedAndAnInvincibleShieldAndPutsBothBack()
    {
        Load();
        Click("jump");
        // The boost keeps a shield with little time left on to its end
        Place("Shield", 6, 4).AddComponent<Powerup>();
        Place("SpeedUp", 46, 4).AddComponent<Powerup>();
        GameObject[] obstacles = { Place("Obstacle", 90, 4.5f, false), Place("Obstacle", 110, 4.5f, false) };
        // While the boost is active, speed 10 becomes 30 and gravity on the ceiling goes from 30
        // to 55. Both obstacles on its path are destroyed without ending the run.
        Host.Run(6.6f);
        Assert.Equal(30, Runner.EditSpeed);
        Assert.Equal(55, Runner.gravityStrength);
        Assert.True(Runner.shield.activeSelf);
        Assert.DoesNotContain(obstacles, o => o);
        Assert.Equal(1, Time.timeScale);
        Host.Run(4);
        Assert.Equal(10, Runner.EditSpeed);
        Assert.Equal(30, Runner.gravityStrength);
        Assert.False(Runner.shield.activeSelf);
    }

    [Fact]
    public void ASpeedUpThatEndsDuringABossFightLeavesTheRunnerStopped()
    {
        Load();
        PlayTo(470);
        // Placed 3 ahead on the ceiling, the boost is picked up just before the fight at 500. The
        // runner's SpeedUp child is watched to see the boost start and end.
        Place("SpeedUp", X + 3, 4).AddComponent<Powerup>();
        GameObject speedUp = Runner.transform.Find("SpeedUp").gameObject;
        RunUntil(() => speedUp.activeSelf);
        RunUntil(() => !speedUp.activeSelf);
        Assert.True(Object.FindObjectOfType<Boss>());
        // The end of the boost must not restore speed while the boss is alive, so the runner stays
        // at 0.
        Assert.Equal(0, Runner.EditSpeed);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void TheWarningShowsBeforeTheFightAndTheBossMusicTakesOver()
    {
        Load();
        PlayTo(451);
        // The stripe is held as a reference so that its position can still be read, since
        // GameObject.Find returns only active objects.
        Image top = GameObject.Find("TopStripe").GetComponent<Image>();
        Host.Run(0.1f);
        Assert.True(Shown("WarningPanel"));
        Assert.True(top.rectTransform.anchoredPosition.x < -500);
        Assert.True(Sound("BossMusic").isPlaying);
        // Boss music starts low and fades in, reaching the 0.5 music volume set by Load within
        // three seconds. Meanwhile the normal music is stopped and its volume put back to 0.5.
        Assert.InRange(Sound("BossMusic").volume, 0.01f, 0.1f);
        Host.Run(2);
        Assert.False(Sound("NormalMusic").isPlaying);
        Assert.Equal(0.5f, Sound("NormalMusic").volume, 1);
        Host.Run(1);
        Assert.False(Shown("WarningPanel"));
        Assert.Equal(0.5f, Sound("BossMusic").volume, 1);
    }

    [Fact]
    public void TheBossFightStopsTheRunnerAndABombThatReachesItEndsTheRun()
    {
        Load();
        PlayTo(500.2f);
        Assert.True(Shown("Boss"));
        Host.Run(1);
        // Taken a second into the fight, after the runner has come to a halt.
        float x = X, background = Object.FindObjectOfType<Background>().transform.localPosition.x;
        Host.Run(1);
        Assert.Equal(x, X);
        Assert.Equal(background, Object.FindObjectOfType<Background>().transform.localPosition.x);
        Assert.False(GameObject.Find("jump").GetComponent<Button>().enabled);
        HealthBar health = Object.FindObjectOfType<HealthBar>();
        Assert.True(health.Health.enabled);
        Assert.Equal(-300, health.HealthBarBase.rectTransform.anchoredPosition.y);
        Assert.True(GameObject.Find("Chains").transform.localPosition.y < 0);
        // A bomb whose path ends where nothing stands goes off there
        Boss boss = Object.FindObjectOfType<Boss>();
        Projectile stray = Object.Instantiate(boss.projectile, new Vector3(X + 12, -3, 0), Quaternion.identity);
        // The bomb aims at a bare untagged collider 10 ahead of the runner and must be gone within
        // 3 seconds.
        stray.DecidePathToPlayer(Place("Untagged", X + 10, -3).transform, boss.transform, 15, 1);
        RunUntil(() => !stray, 3);
        Assert.False(stray);
        // With no bombs tapped, the boss's own bombs are left to reach the runner and end the run.
        RunUntil(() => Time.timeScale == 0);
        Assert.True(Shown("GameOverPanel"));
    }

    [Fact]
    public void BombsTurnTappableAfterTheFightsTimeAndNotBeforeCanBeSentBack()
    {
        Load();
        PlayTo(500.2f);
        var delays = new System.Collections.Generic.List<int>();
        for (int n = 0; n < 3; n++)
        {
            // Waits for a fresh bomb that is not yet tappable and taps it at once. The tap must be
            // ignored, so the bomb is not sent back even after it turns tappable.
            RunUntil(() => Bombs.Any(b => !b.IsTappable()));
            Projectile bomb = Bombs.First(b => !b.IsTappable());
            Tap(bomb);
            int frames = 0;
            RunUntil(() =>
            {
                frames++;
                return bomb.IsTappable();
            }, 1);
            Assert.False(SentBack(bomb));
            delays.Add(frames);
        }
        // The delay counted in frames must lie between 18 (0.3 s) and 43 (0.7 s plus one frame).
        // The three delays must not all be equal, so the delay varies.
        Assert.All(delays, d => Assert.InRange(d, 0.3f * 60, 0.7f * 60 + 1));
        Assert.True(delays.Distinct().Count() > 1);
    }

    [Fact]
    public void TappedBombsBeatTheBossWhoLeavesWithItsRewardsAndPutsItsChainsBack()
    {
        Load();
        PlayTo(500.2f);
        // The coin count before the fight, to check the boss's 10-coin reward.
        int coins = int.Parse(Text("Coins"));
        Transform chains = GameObject.Find("Chains").transform;
        BeatBoss();
        Assert.True(chains.localPosition.y > 0 && chains.localScale.y > 0);
        Assert.False(Shown("Boss"));
        Assert.Equal((coins + 10).ToString(), Text("Coins"));
        Assert.True(Shown("ClearPanel"));
        Assert.True(Object.FindObjectsOfType<Explosion>().Length >= 3);
        Assert.True(Sound("NormalMusic").isPlaying);
        Assert.True(GameObject.Find("jump").GetComponent<Button>().enabled);
        // After the boss the runner resumes at 12, above the starting 10.
        Assert.Equal(12, Runner.EditSpeed);
        Host.Run(3.5f);
        Assert.Empty(Object.FindObjectsOfType<Explosion>());
        Assert.False(Sound("BossMusic").isPlaying);
        Assert.False(Shown("ClearPanel"));
        // Three and a half seconds later the explosions and the clear panel are gone, and the
        // runner has moved on past 520.
        Assert.True(X > 520);
    }

    [Fact]
    public void OneAudioManagerPersistsFadesMusicInAndButtonsClick()
    {
        Load();
        AudioManager manager = AudioManager.instance;
        // Right after Load the normal music is still fading in, far below the 0.5 that Load set.
        Assert.InRange(Sound("NormalMusic").volume, 0.01f, 0.1f);
        Host.Run(3);
        Assert.Equal(0.5f, Sound("NormalMusic").volume, 1);
        Click("pause");
        Assert.True(Sound("ButtonClick").isPlaying);
        Click("resume");
        Assert.True(Sound("ReturnClick").isPlaying);
        SceneManager.LoadScene("Start");
        Host.Run(0.1f);
        // Loading Start must not create a second audio manager: the earlier one is still the only
        // one, and its music keeps playing.
        Assert.Equal(new[] { manager }, Object.FindObjectsOfType<AudioManager>());
        Assert.True(Sound("NormalMusic").isPlaying);
    }

    [Fact]
    public void SoundCallsPassOverANameThatNoSoundHas()
    {
        Load();
        AudioManager manager = AudioManager.instance;
        // Each call must pass over an unknown name without throwing.
        manager.PlaySound("Nothing", true);
        manager.ToggleSound("Nothing");
        manager.FadeOutSound("Nothing", true);
        Assert.False(manager.CheckIfSoundPlaying("Nothing"));
    }

    [Fact]
    public void ASoundVolumeOfZeroSilencesEveryEffect()
    {
        Load();
        PlayerPrefs.SetFloat("SoundVolume", 0);
        AudioManager.instance.UpdateSoundPreferences();
        // Sounds whose names end in Music are left out, as their volume comes from MusicVolume
        // (0.5 in Load).
        Assert.All(AudioManager.instance.sounds.Where(s => !s.name.EndsWith("Music")), s => Assert.Equal(0, s.source.volume));
    }

    [Fact]
    public void TheShopShowsAHatAndTheRunnerWearsTheEquippedOne()
    {
        Load("Start");
        HatManager shop = Object.FindObjectOfType<HatManager>();
        // DisplayHat selects hat 2 in the shop, and its info starts with name, price and effect.
        shop.DisplayHat(2);
        Assert.Equal(2, shop.GetCurrentHat());
        Assert.Equal(new[] { "Hat 2", "200", "Double speed" }, shop.GetHatInfo(2).Take(3));
        Assert.Equal(200, shop.GetHatPrice(2));
        // With hat 2 equipped, its double speed shows as 20 against the usual 10.
        Load(hat: 2);
        Transform hat = Runner.transform.Find("Hat2(Clone)");
        Assert.Equal(new Vector3(0.1f, 1.3f, 0), hat.localPosition);
        Assert.Equal(new Vector3(1, 1, 0), hat.localScale);
        Assert.Equal(20, Runner.EditSpeed);
        Assert.Equal(-45, Runner.gravityStrength);
    }

    [Fact]
    public void CoinsCountTwiceWithHat1()
    {
        Load(hat: 1);
        Place("Coin", 6, -4);
        Host.Run(1);
        // Hat 1 counts one coin as 2.
        Assert.Equal("2", Text("Coins"));
    }

    [Fact]
    public void EachHitTakesThreeHealthWithHat3()
    {
        Load(hat: 3);
        PlayTo(500.2f);
        Image health = Object.FindObjectOfType<HealthBar>().Health;
        // Full health draws the bar 1000 wide, and losing three of n health leaves 1000 × (n − 3)
        // / n. That gives 571 for 7 and 727 for 11, hence the 570 to 730 checked below.
        RunUntil(() =>
        {
            Projectile bomb = Bombs.FirstOrDefault(b => b.IsTappable() && !SentBack(b));
            // Only one bomb is sent back at a time, so the loop stops right after the first hit.
            if (bomb != null && !Bombs.Any(SentBack)) Tap(bomb);
            return health.rectTransform.sizeDelta.x < 1000;
        }, 20);
        // Three of 7 to 11 health
        Assert.InRange(health.rectTransform.sizeDelta.x, 570, 730);
    }
}
