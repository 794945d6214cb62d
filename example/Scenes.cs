// The scenes "Game" and "Start", built in code as their scene files would hold them, and the
// AudioManager that is made before the first scene. Art and sound are blank placeholders.
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each builder runs inside Host.LoadNow with waking held off, so every field assigned after
/// AddComponent is already set when Awake runs on the new scene's objects.
/// </summary>
public static class Scenes
{
    // What `show` lists when it is visible.
    public static readonly string[] Shown =
        { "InstructionsPanel", "Page1", "Page2", "Page3", "PausePanel", "GameOverPanel", "WarningPanel", "ClearPanel", "Boss" };

    /// <summary>
    /// Each name becomes one Sound with a clip of the same name at volume 0.5. Only the three names
    /// ending in "Music" loop.
    /// </summary>
    static readonly string[] SoundNames =
        { "ButtonClick", "ReturnClick", "Jump", "CoinPickUp", "PowerPickUp", "Explosion", "MenuMusic", "NormalMusic", "BossMusic" };

    /// <summary>
    /// The index in this table is the hat id. The shop catalogue, the runner's hats and the
    /// four-entry offset and scale arrays in BuildGame all follow this order.
    /// </summary>
    static readonly (string name, int price, string ability, string description)[] HatData =
    {
        ("No Hat", 0, "None", "Just the runner."),
        ("Hat 1", 100, "Double coins", "Every coin counts twice."),
        ("Hat 2", 200, "Double speed", "Runs twice as fast, pulled harder to floor and ceiling."),
        ("Hat 3", 300, "Triple damage to the boss", "Every bomb sent back takes three health."),
    };

    /// <summary>
    /// The instance check means a second call to Setup makes no second AudioManager.
    /// </summary>
    public static void Setup()
    {
        Host.RegisterScene("Game", BuildGame);
        Host.RegisterScene("Start", BuildStart);
        if (AudioManager.instance == null)
        {
            MakeAudioManager().SetActive(true);
        }
    }

    // Made inactive, so its Awake runs once the sounds are set.
    static GameObject MakeAudioManager()
    {
        GameObject go = Make("AudioManager");
        go.SetActive(false);
        // Assigning the sounds while the object is inactive puts them in place before the
        // SetActive(true) in the caller wakes it.
        go.AddComponent<AudioManager>().sounds = Array.ConvertAll(SoundNames, n => new Sound
        {
            name = n, clip = new AudioClip { name = n }, volume = 0.5f, pitch = 1, loop = n.EndsWith("Music"),
        });
        return go;
    }

    /// <summary>
    /// The parent is set before the local position, so x and y are relative to the parent: a floor
    /// at (25, -5.5) sits inside its section.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, string tag = "Untagged", float x = 0, float y = 0)
    {
        var go = new GameObject(name) { tag = tag };
        go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    /// <summary>
    /// The same object is returned so that a call can sit inline in an initialiser or an
    /// assignment.
    /// </summary>
    static GameObject Inactive(GameObject go)
    {
        go.SetActive(false);
        return go;
    }

    /// <summary>
    /// The component returned belongs to a template that is out of the scene; live copies are
    /// cloned from it.
    /// </summary>
    static T Prefab<T>(T component) where T : Component
    {
        Host.MakePrefab(component.gameObject);
        return component;
    }

    /// <summary>
    /// A trigger box reports overlaps instead of blocking, and is used for coins, pick-ups, the
    /// bomb, the shield and the boss.
    /// </summary>
    static GameObject Box(GameObject go, float width, float height, bool trigger)
    {
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
        return go;
    }

    /// <summary>
    /// The tuple fills all four hat fields from one row of HatData; an id outside 0 to 3 throws.
    /// </summary>
    static Hat MakeHat(int id, Transform parent)
    {
        Hat hat = Make("Hat" + id, parent).AddComponent<Hat>();
        (hat.hatName, hat.price, hat.hatAbilityDesc, hat.hatDesc) = HatData[id];
        return hat;
    }

    // Floor and ceiling ten units apart, 50 long; things stand at three spawn points.
    static Section MakeSection(string name, string tag, params Platform[] platforms)
    {
        // Only the empty section carries the tag "EmptySection"; the others stay "Untagged".
        Section section = Make(name, tag: tag).AddComponent<Section>();
        section.minimumPlatforms = 1;
        section.platforms = platforms;
        // The floor spans y -6 to -5 and the ceiling 5 to 6, which leaves a 10-unit gap between
        // them. Both boxes run from x 0 to 50, centred at 25.
        Box(Make("Floor", section.transform, "Platform", 25, -5.5f), 50, 1, false);
        Box(Make("Ceiling", section.transform, "Platform", 25, 5.5f), 50, 1, false);
        // With no platforms, as for EmptySection, no LevelSpawns object is made at all.
        if (platforms.Length > 0)
        {
            Transform spawns = Make("LevelSpawns", section.transform).transform;
            foreach (int x in new[] { 10, 25, 40 }) Make("Spawn", spawns, x: x);
        }
        return Prefab(section);
    }

    // Obstacles stand on the floor; coins and pick-ups hang from the ceiling.
    static Platform MakePlatform(string name, string childTag, int count, float y, bool trigger)
    {
        Platform platform = Make(name, tag: "Platform").AddComponent<Platform>();
        // Children are spaced two units apart along x. "Coins" with a count of 3 sits at x 0, 2
        // and 4, at y 4.5, just under the ceiling. A block at y -4.5 fills -5 to -4 on the floor.
        for (int i = 0; i < count; i++)
        {
            GameObject child = Box(Make(childTag, platform.transform, childTag, 2 * i, y), 1, 1, trigger);
            // Only the two pick-up tags get a Powerup component. Their tags match the slot objects
            // on the runner that PowerUpDetector turns on.
            if (childTag == "Shield" || childTag == "SpeedUp") child.AddComponent<Powerup>();
        }
        return Prefab(platform);
    }

    static void BuildStart()
    {
        MakeAudioManager().SetActive(true);
        HatManager shop = Make("Shop").AddComponent<HatManager>();
        shop.hatsCatalog = new Hat[HatData.Length];
        for (int i = 0; i < HatData.Length; i++)
        {
            shop.hatsCatalog[i] = MakeHat(i, shop.transform);
            // Only hat 0, "No Hat", starts active in the shop.
            shop.hatsCatalog[i].gameObject.SetActive(i == 0);
        }
    }

    static void BuildGame()
    {
        // Prefabs
        Platform block = MakePlatform("Block", "Obstacle", 1, -4.5f, false);
        Platform coins = MakePlatform("Coins", "Coin", 3, 4.5f, true);
        Platform shieldPickUp = MakePlatform("ShieldPickUp", "Shield", 1, 4.5f, true);
        Platform speedUpPickUp = MakePlatform("SpeedUpPickUp", "SpeedUp", 1, 4.5f, true);
        Section[] sections =
        {
            MakeSection("EmptySection", "EmptySection"),
            MakeSection("BlockSection", "Untagged", block, coins),
            MakeSection("PickUpSection", "Untagged", coins, shieldPickUp, speedUpPickUp),
        };
        // This one explosion template is shared by the bomb and the boss.
        Explosion explosion = Prefab(Make("Explosion").AddComponent<Explosion>());
        // The bomb carries the tag "Obstacle", the same tag as floor blocks.
        Projectile projectile = Box(Make("Bomb", tag: "Obstacle"), 1, 1, true).AddComponent<Projectile>();
        // The plain "Bomb" sprite is the starting state; Show tells a sent-back bomb by the
        // friendlyGlow sprite.
        projectile.gameObject.AddComponent<SpriteRenderer>().sprite = new Sprite { name = "Bomb" };
        projectile.explosion = explosion;
        projectile.bombGlow = new Sprite { name = "BombGlow" };
        projectile.friendlyGlow = new Sprite { name = "FriendlyGlow" };
        Prefab(projectile);
        Background background = Make("Background").AddComponent<Background>();
        background.originalSpeed = 5;
        background.gameObject.AddComponent<SpriteRenderer>().size = new Vector2(80, 12);
        Prefab(background);

        // The runner
        GameObject runnerObject = Make("Runner", tag: "Player", x: 2, y: -4);
        runnerObject.AddComponent<Rigidbody2D>();
        Box(runnerObject, 1, 2, false).AddComponent<SpriteRenderer>().size = new Vector2(1, 2);
        runnerObject.AddComponent<Animator>();
        ScoreTracker score = runnerObject.AddComponent<ScoreTracker>();
        PlayerHatInfo hats = runnerObject.AddComponent<PlayerHatInfo>();
        hats.hats = new Hat[HatData.Length];
        // The hats are made without a parent and turned into templates, separate from the shop's
        // hats in the Start scene.
        for (int i = 0; i < HatData.Length; i++) hats.hats[i] = Prefab(MakeHat(i, null));
        // Both arrays are indexed by hat id. Hat 3, for example, sits at (0, 1.4) with a scale of
        // 1.2.
        hats.localPositions = new[] { new Vector2(0, 1), new Vector2(0, 1.2f), new Vector2(0.1f, 1.3f), new Vector2(0, 1.4f) };
        hats.localScales = new[] { new Vector2(1, 1), new Vector2(0.8f, 0.8f), new Vector2(1, 1), new Vector2(1.2f, 1.2f) };
        Runner runner = runnerObject.AddComponent<Runner>();
        runner.maxSpeed = 10;
        runner.gravityStrength = 30;
        runner.legTrail = Make("LegTrail", runnerObject.transform, x: -0.3f, y: -0.8f).AddComponent<TrailRenderer>();
        PowerUpDetector detector = runnerObject.AddComponent<PowerUpDetector>();
        // The 3 by 3 trigger box is centred on the runner and is larger than the runner's 1 by 2
        // body.
        Shield shield = Box(Make("Shield", runnerObject.transform, "Shield"), 3, 3, true).AddComponent<Shield>();
        shield.detector = detector;
        SpeedUp speedUp = Make("SpeedUp", runnerObject.transform, "SpeedUp").AddComponent<SpeedUp>();
        speedUp.runner = runner;
        speedUp.detector = detector;
        speedUp.shield = shield;
        runner.shield = shield.gameObject;
        // The slot order 0, 1, 2 is shared by powerupsLength and powerupNames. All three slots
        // start inactive, and Powerup0 is an empty object with a tag.
        detector.powerups = new[]
        {
            Inactive(Make("Powerup0", runnerObject.transform, "Powerup0")), Inactive(shield.gameObject), Inactive(speedUp.gameObject),
        };
        detector.powerupsLength = new[] { 5f, 5f, 5f };
        detector.powerupNames = new[] { "Powerup 0", "Shield", "Speed Up" };

        // The camera and the background behind it
        GameObject cameraObject = Make("Main Camera", tag: "MainCamera");
        cameraObject.AddComponent<Camera>();
        FollowRunner cameraFollow = cameraObject.AddComponent<FollowRunner>();
        cameraFollow.runner = runnerObject.transform;
        // The camera keeps 8 units ahead of the runner on x and 10 units back on z.
        cameraFollow.offset = new Vector3(8, 0, -10);
        BackgroundManager backgrounds = Make("Backgrounds").AddComponent<BackgroundManager>();
        backgrounds.mainCamera = cameraObject;
        backgrounds.backgroundSprite = background;
        // There are two background pieces, each 80 wide, placed 70 apart.
        backgrounds.numberOfPieces = 2;
        backgrounds.offsetDistance = 70;

        // The UI
        Transform canvas = Make("Canvas").transform;
        ButtonSounds sounds = Make("ButtonSounds").AddComponent<ButtonSounds>();
        // The sound listener is added before the action, so the click sound plays first. Back
        // buttons use the return click instead of the normal one.
        Button MakeButton(string name, Transform parent, Action click, bool back = false)
        {
            Button button = Make(name, parent).AddComponent<Button>();
            button.onClick.AddListener(back ? sounds.PlayReturnClick : sounds.PlayButtonClick);
            button.onClick.AddListener(click);
            return button;
        }
        Text MakeText(string name, Transform parent, string text = "")
        {
            Text label = Make(name, parent).AddComponent<Text>();
            label.text = text;
            return label;
        }
        Image MakeImage(string name, Transform parent, float x = 0, float y = 0) => Make(name, parent, x: x, y: y).AddComponent<Image>();

        score.score = MakeText("Distance", canvas);
        score.currency = MakeText("Coins", canvas);
        Button jump = MakeButton("jump", canvas, runner.RequestFlip);
        // GameOver and Pause share this one dimming object.
        GameObject dimming = Inactive(Make("Dimming", canvas));

        GameOver gameOver = Make("GameOver").AddComponent<GameOver>();
        gameOver.gameoverPanel = Inactive(Make("GameOverPanel", canvas));
        gameOver.backgroundDimming = dimming;
        runner.gameover = gameOver;
        score.finalScore = MakeText("FinalDistance", gameOver.gameoverPanel.transform);
        score.highscoreText = MakeText("Highscore", gameOver.gameoverPanel.transform);
        score.finalCurrency = MakeText("CurrencyEarned", gameOver.gameoverPanel.transform);
        MakeButton("restart", gameOver.gameoverPanel.transform, gameOver.RestartGame);
        MakeButton("menu", gameOver.gameoverPanel.transform, gameOver.BackToMenu, true);

        Pause pause = Make("Pause").AddComponent<Pause>();
        pause.pausePanel = Inactive(Make("PausePanel", canvas));
        pause.backgroundDimming = dimming;
        pause.pauseButton = MakeButton("pause", canvas, pause.PauseGame).gameObject;
        MakeButton("resume", pause.pausePanel.transform, pause.UnpauseGame, true);

        Instructions instructions = Make("Instructions").AddComponent<Instructions>();
        instructions.instructionsPanel = Inactive(Make("InstructionsPanel", canvas));
        instructions.pages = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            // Each page is named Page1 to Page3 and gets its own close button; the later buttons
            // are added only to the first and third pages.
            instructions.pages[i] = Inactive(Make("Page" + (i + 1), instructions.instructionsPanel.transform));
            MakeButton("close", instructions.pages[i].transform, instructions.ClosePage, true);
        }
        MakeButton("next", instructions.pages[0].transform, () => instructions.ShowPage(2));
        MakeButton("dontshow", instructions.pages[0].transform, () => instructions.StopShowingInstructions(true));
        MakeButton("dontshowboss", instructions.pages[2].transform, () => instructions.StopShowingBossInstructions(true));

        PowerupManager powerups = Make("PowerupManager").AddComponent<PowerupManager>();
        powerups.powerupTimeBase = MakeImage("PowerupTimeBase", canvas);
        powerups.timeLeft = MakeImage("PowerupTimeLeft", powerups.powerupTimeBase.transform);
        powerups.typeOfPowerup = MakeText("PowerupName", canvas);
        detector.manager = powerups;

        BossIncomingWarning warning = Make("BossIncomingWarning").AddComponent<BossIncomingWarning>();
        warning.runner = runnerObject.transform;
        // The warning panel, unlike the other panels, is left active. Its stripes start on
        // opposite sides, at (-500, 200) and (500, -200).
        warning.warningPanel = Make("WarningPanel", canvas);
        warning.topStripe = MakeImage("TopStripe", warning.warningPanel.transform, -500, 200);
        warning.bottomStripe = MakeImage("BottomStripe", warning.warningPanel.transform, 500, -200);
        warning.cautionSign = MakeImage("CautionSign", warning.warningPanel.transform);
        warning.warningText = MakeText("WarningText", warning.warningPanel.transform, "WARNING: BOSS INCOMING");
        // This uses the same 500 as SectionManager.distanceBetweenFights, set further down.
        warning.distanceBetweenFights = 500;

        HealthBar health = Make("HealthBar").AddComponent<HealthBar>();
        health.HealthBarBase = MakeImage("HealthBarBase", canvas);
        health.HealthLoss = MakeImage("HealthLoss", health.HealthBarBase.transform);
        health.Health = MakeImage("Health", health.HealthBarBase.transform);

        BossClear clear = Make("BossClear").AddComponent<BossClear>();
        clear.Panel = Inactive(Make("ClearPanel", canvas));
        clear.Panel.AddComponent<Image>();
        clear.text = MakeText("ClearText", clear.Panel.transform, "BOSS CLEARED");
        clear.icon = MakeImage("ClearIcon", clear.Panel.transform);

        // The boss, inactive until its fight
        GameObject bossObject = Make("Boss", tag: "Boss", x: 62);
        bossObject.AddComponent<Animator>();
        Box(bossObject, 4, 6, true);
        FollowRunner bossFollow = bossObject.AddComponent<FollowRunner>();
        bossFollow.runner = runnerObject.transform;
        bossFollow.offset = new Vector3(60, 0, 0);
        Boss boss = bossObject.AddComponent<Boss>();
        boss.instructions = instructions;
        boss.projectile = projectile;
        boss.scoreTracker = score;
        boss.clearPanel = clear;
        boss.explosion = explosion.gameObject;
        boss.runner = runnerObject.transform;
        boss.managers = new[] { backgrounds };
        boss.speedup = speedUp;
        boss.player = runner;
        boss.chains = Inactive(Make("Chains", bossObject.transform, y: 5));
        boss.health = health;
        boss.jumpButton = jump;
        // The boss is set inactive only after every field has been filled in.
        bossObject.SetActive(false);
        backgrounds.boss = bossObject;
        speedUp.boss = boss;

        SectionManager sectionManager = Make("SectionManager").AddComponent<SectionManager>();
        sectionManager.sections = sections;
        sectionManager.runner = runnerObject.transform;
        // 50 is the length of each section's floor, so five sections at once cover 250 units
        // ahead.
        sectionManager.sectionLength = 50;
        sectionManager.concurrentSections = 5;
        sectionManager.recyclingOffset = 80;
        sectionManager.boss = boss;
        sectionManager.distanceBetweenFights = 500;
    }
}
