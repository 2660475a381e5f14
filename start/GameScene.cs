using UnityEngine;
using UnityEngine.UI;
using static Build;

/// <summary>
/// Scene 0, gameplay with the menu, built in the order its objects must wake. Geometry: a step's
/// node (where the ball's centre lands) is 0.3 above the step, whose body (a 1 x 0.2 x 1 collider on
/// the stair layer, and its mesh) slides along the step's local z; a box holds four steps one unit
/// apart along its local +x, each dy lower; the first step's node of every layout sits where
/// PurchaseManager puts the balls.
/// </summary>
public static class GameScene
{
    public const int StairLayer = 8;
    static readonly Vector3 BallStart = new Vector3(-0.311f, 2.07f, 0.855f);

    public static void Build()
    {
        string[] modes = GameModeManager.gameModeList;
        Transform prefabs = Go("Prefabs", null, false).transform;

        // Persistent objects: each keeps the first copy alive across loads; a rebuilt duplicate
        // destroys itself. AdExpert (its ad counters, the reward handler of scene 6),
        // SceneReporter (a report on each load), Permission (its handlers of the static permission
        // events attach once) and what serves every scene ride on the persistent GameServices
        // object.
        Add<GameModeManager>("GameModeManager");
        GameObject services = Go("GameServices");
        services.AddComponent<GameServices>();
        services.AddComponent<AdExpert>();
        services.AddComponent<SceneReporter>();
        Boot.Common(services.transform);
        Add<Permission>("Permission", services.transform);
        Add<NativeActivity>("NativeActivity");
        PurchaseManager purchase = Add<PurchaseManager>("PurchaseManager");
        Transform looks = Go("Looks", purchase.transform, false).transform;
        purchase.itemPrefabs = new GameObject[] { Look("char1", false, looks), Look("char2", false, looks), Look("char3", false, looks),
            Look("ball1", true, looks), Look("ball2", true, looks), Look("ball3", true, looks) };
        Add<IStoreEvents>("IStoreEvents");

        // Services and UI singletons.
        Settings settings = Add<Settings>("Settings");
        settings.settingPanel = Go("settingPanel", settings.transform, false);
        Add<SocialService>("SocialService");
        Add<FBActionHandler>("FBActionHandler");
        IncentiveService incentive = Add<IncentiveService>("IncentiveService");
        incentive.celebration = Go("celebration", incentive.transform, false);
        Add<AdServer>("AdServer");
        NewUpdateInfo update = Add<NewUpdateInfo>("NewUpdateInfo");
        update.UpdateInfo = Go("UpdateInfo", update.transform);
        update.UpdatePanel = Go("UpdatePanel", update.UpdateInfo.transform);
        update.UpdatePanel.AddComponent<Text>().text = "What's new in this version";
        Add<Stat>("Stat");
        GameObject gameOverScore = Scores();
        Add<ObjectPool>("ObjectPool");
        Add<EffectManager>("EffectManager");
        BonusScoreHandler bonus = Add<BonusScoreHandler>("BonusScoreHandler");
        bonus.bonusScorePrefab = Go("BonusScore", prefabs);
        Add<Image>("Image", bonus.bonusScorePrefab.transform);
        Add<Difficulty>("Difficulty");
        ColorBank bank = Add<ColorBank>("ColorBank");
        bank.stairFixedColor = new Color[100];
        for (int i = 0; i < 100; i++)
        {
            bank.stairFixedColor[i] = new Color(i / 100f, 1 - i / 100f, (i * 37 % 100) / 100f);
        }
        bank.stairMovementColor = Color.white;
        Background background = Add<Background>("Background");
        background.backgrounds = new Sprite[] { new Sprite(), new Sprite(), new Sprite(), new Sprite(), new Sprite() };
        background.changingDuration = 1f;
        Menu(gameOverScore);
        Manage manage = Add<Manage>("Manage");
        manage.rubyEffectParticle = Go("RubyEffect", prefabs);
        manage.rubyEffectParticle.AddComponent<ParticleSystem>();
        manage.rubyEffectParticle.AddComponent<ParticleEffect>();
        NewCamera(modes);

        // Balls wake before their manager, which keeps the ones the mode uses.
        Ball[] balls = new Ball[3];
        for (int i = 0; i < 3; i++)
        {
            balls[i] = NewBall(i, new Vector3(0, 0, i == 0 ? 0 : (i == 1 ? -0.3f : 0.3f)));
        }
        Add<BallManager>("BallManager").balls = balls;

        // One stair layout per mode, all inactive: ModeGamePlayWork keeps the chosen one.
        ModeGamePlayWork work = Add<ModeGamePlayWork>("ModeGamePlayWork");
        work.stairManagerPerMode = new GameObject[modes.Length];
        for (int m = 0; m < modes.Length; m++)
        {
            work.stairManagerPerMode[m] = Layout(modes[m], prefabs);
        }
    }

    /// <summary>
    /// A look of the shop: a ball with its Character/Sphere model, or a character.
    /// </summary>
    static GameObject Look(string id, bool isBall, Transform parent)
    {
        GameObject look = Go(id, parent);
        look.AddComponent<RectTransform>();
        look.AddComponent<Button>();
        PlayerInfo info = look.AddComponent<PlayerInfo>();
        info.isBall = isBall;
        info.character = Go(isBall ? "Character" : "character", look.transform);
        info.character.AddComponent<MeshRenderer>();
        if (isBall)
        {
            Add<MeshRenderer>("Sphere", info.character.transform);
        }
        info.destroyEffect = Go("destroyEffect", look.transform);
        info.destroyEffect.AddComponent<ParticleSystem>();
        return look;
    }

    /// <summary>
    /// The score labels: each game-over figure carries its caption, both under the game-over score
    /// object that is returned, and the best score sits on the in-play progress bar.
    /// </summary>
    static GameObject Scores()
    {
        ScoreManager scores = Add<ScoreManager>("ScoreManager");
        Transform t = scores.transform;
        GameObject gameOverScore = Go("gameOverScore", t);
        scores.UIGameOverScore = Add<TextMesh>("UIGameOverScore", gameOverScore.transform);
        scores.UIGameOverScoreName = Add<TextMesh>("UIGameOverScoreName", scores.UIGameOverScore.transform);
        scores.UIGameOverHighScore = Add<TextMesh>("UIGameOverHighScore", gameOverScore.transform);
        scores.UIGameOverHighScoreName = Add<TextMesh>("UIGameOverHighScoreName", scores.UIGameOverHighScore.transform);
        scores.UIBestScorePercentageParent = Go("UIBestScorePercentageParent", t);
        scores.UIBestScore = Add<Text>("UIBestScore", scores.UIBestScorePercentageParent.transform);
        scores.UIBestScoreLoadingBar = Add<Image>("UIBestScoreLoadingBar", scores.UIBestScorePercentageParent.transform);
        return gameOverScore;
    }

    /// <summary>
    /// The menu and the in-play HUD; play sits under menu because hiding it hides its parent.
    /// </summary>
    static void Menu(GameObject gameOverScore)
    {
        ContextMenu menu = Add<ContextMenu>("ContextMenu");
        Transform t = menu.transform;
        menu.gameOverScore = gameOverScore;
        menu.UICanvas = Add<Canvas>("UICanvas", t);
        menu.UICanvas.gameObject.AddComponent<GraphicRaycaster>();
        menu.menu = Go("menu", t);
        menu.play = Go("play", menu.menu.transform);
        menu.tutorial = Go("tutorial", t, false);
        // The hand says when to tap, so that show tells it.
        menu.tutorialHand = Go("tutorialHand", t, false);
        menu.tutorialHand.AddComponent<Text>().text = "tap now";
        menu.hsHolder = Go("hsHolder", t, false);
        menu.hsParticle = Add<CelebrationParticleSystem>("hsParticle", t, false);
        menu.RubyInfo = Go("RubyInfo", t);
        menu.UIRuby = Add<Image>("UIRuby", menu.RubyInfo.transform);
        menu.UIRubyBalance = Add<Text>("UIRubyBalance", menu.RubyInfo.transform);
        menu.RubyInfoMenu = Go("RubyInfoMenu", t);
        menu.MenuRubyBalance = Add<TextMesh>("MenuRubyBalance", menu.RubyInfoMenu.transform);
    }

    /// <summary>
    /// The camera and its nine targets (one per mode) under the follow point that GamePlay carries
    /// to each stair with the stair's rotation. Each view puts the path ahead past the screen edge
    /// where StairManager stops spawning boxes: below for the descending modes (seen from the side
    /// and above), above for reverse (seen from below), below for flat (seen from straight above
    /// the stair, tilted ahead, as its zigzag turns the follow point both ways). The camera starts
    /// at the saved mode's target, as flat never turns it.
    /// </summary>
    static void NewCamera(string[] modes)
    {
        Transform follow = Go("FollowPoint").transform;
        follow.position = BallStart - new Vector3(0, 0.3f, 0);
        Transform[] targets = new Transform[modes.Length];
        for (int m = 0; m < modes.Length; m++)
        {
            targets[m] = Go("Target_" + modes[m], follow).transform;
            if (modes[m] == GameModeManager.REVERSE)
            {
                targets[m].localPosition = new Vector3(2, -1, -9);
                targets[m].localRotation = Quaternion.LookRotation(new Vector3(1.5f, 2f, 9f));
            }
            else if (modes[m] == GameModeManager.FLAT)
            {
                targets[m].localPosition = new Vector3(0, 12, 0);
                targets[m].localRotation = Quaternion.LookRotation(new Vector3(1, -2.45f, 1), new Vector3(-1, 0, -1));
            }
            else
            {
                targets[m].localPosition = new Vector3(2, 4, -9);
                targets[m].localRotation = Quaternion.LookRotation(new Vector3(1.5f, -4.5f, 9f));
            }
        }
        int saved = System.Array.IndexOf(modes, PlayerPrefs.GetString(GameModeManager.MODE_PREFAB));
        Transform start = targets[saved < 0 ? 0 : saved];
        GameObject cameraObject = Go("Main Camera");
        cameraObject.tag = "MainCamera";
        cameraObject.transform.position = start.position;
        cameraObject.transform.rotation = start.rotation;
        Camera cam = cameraObject.AddComponent<Camera>();
        cam.fieldOfView = 60;
        CameraFollow follower = cameraObject.AddComponent<CameraFollow>();
        follower.mainCam = cam;
        follower.targetList = targets;
        follower.target = start;
    }

    static Ball NewBall(int i, Vector3 offset)
    {
        GameObject g = Go("Ball" + i);
        g.transform.position = BallStart + offset;
        Ball ball = g.AddComponent<Ball>();
        ball.rb = g.AddComponent<Rigidbody>();
        ball.rb.isKinematic = true;
        ball.rb.useGravity = false;
        ball.boxCollider = g.AddComponent<BoxCollider>();
        ball.boxCollider.size = Vector3.one * 0.3f;
        ball.ballMeshParent = Go("ballMeshParent", g.transform);
        ball.defaultMesh = Go("defaultMesh", ball.ballMeshParent.transform);
        ball.meshRenderer = ball.defaultMesh.AddComponent<MeshRenderer>();
        ball.ballMesh = Go("ballMesh", ball.ballMeshParent.transform);
        ball.layerMask = 1 << StairLayer;
        ball.offSetZ = offset;
        ball.isBall = true;
        return ball;
    }

    /// <summary>
    /// A mode's stair layout: its StairManager and GamePlay, the mode's box prefab, and the first
    /// box built in place, whose first step is the root the ball starts on.
    /// </summary>
    static GameObject Layout(string mode, Transform prefabs)
    {
        GameObject layout = Go(mode, null, false);
        layout.transform.position = BallStart - new Vector3(1, 0.3f + Dy(mode), 0);
        StairManager stairs = layout.AddComponent<StairManager>();
        GamePlay play = layout.AddComponent<GamePlay>();
        StairBox first = Box(mode, layout.transform);
        Stair root = first.stairInfos[0];
        root.isRoot = true;
        root.isMainRoot = true;
        stairs.stairPrefabs = new GameObject[] { Box(mode, prefabs).gameObject };
        stairs.lastSpawnedStair = first.gameObject;
        stairs.activeStairs.Add(first.gameObject);
        stairs.preloadStairs.Add(first.gameObject);
        stairs.lastActiveStair = root;
        stairs.lastFixedStair = root;
        play.currentNode = root.node;
        return layout;
    }

    /// <summary>
    /// Height step between stairs: the path climbs in reverse, stays level in flat, else descends.
    /// </summary>
    static float Dy(string mode)
    {
        return mode == GameModeManager.REVERSE ? 0.5f : (mode == GameModeManager.FLAT ? 0f : -0.5f);
    }

    static StairBox Box(string mode, Transform parent)
    {
        float dy = Dy(mode);
        GameObject g = Go("StairBox_" + mode, parent);
        StairBox box = g.AddComponent<StairBox>();
        box.stairParent = g;
        box.stairs = new GameObject[4];
        box.stairInfos = new Stair[4];
        for (int k = 0; k < 4; k++)
        {
            Stair stair = Step(mode, box, k, new Vector3(k + 1, dy * (k + 1), 0));
            box.stairs[k] = stair.gameObject;
            box.stairInfos[k] = stair;
            if (k > 0)
            {
                box.stairInfos[k - 1].node.nextNode = stair.node;
            }
        }
        box.nextStairBoxNode = Go("Next", g.transform, true, box.stairs[3].transform.localPosition);
        box.center = Go("Center", g.transform, true, new Vector3(2.5f, dy * 2.5f, 0));
        return box;
    }

    static Stair Step(string mode, StairBox box, int k, Vector3 position)
    {
        GameObject g = Go("Stair" + k, box.transform, true, position);
        Stair stair = g.AddComponent<Stair>();
        stair.stairBox = box;
        stair.node = Go("Node", g.transform, true, new Vector3(0, 0.3f, 0)).AddComponent<Node>();
        stair.node.stair = stair;
        // The body keeps scale 1 (slash mode narrows its z scale and resets it to 1): its collider
        // and mesh are the thin ones.
        stair.Body = Go("Body", g.transform);
        Transform body = stair.Body.transform;
        stair.Body.layer = StairLayer;
        stair.boxCollider = stair.Body.AddComponent<BoxCollider>();
        stair.boxCollider.size = new Vector3(1, 0.2f, 1);
        stair.rb = stair.Body.AddComponent<Rigidbody>();
        stair.rb.isKinematic = true;
        StairCollider collider = stair.Body.AddComponent<StairCollider>();
        collider.stair = stair;
        collider.stairBox = box;
        GameObject mesh = Go("Mesh", body);
        mesh.transform.localScale = new Vector3(1, 0.2f, 1);
        stair.meshFilter = BoxMesh(mesh);
        stair.meshRenderer = mesh.AddComponent<MeshRenderer>();
        // The gem floats where the ball's centre lands; narrow enough that the side balls of the
        // multiple mode pass it by.
        stair.ruby = Go("Ruby", body, false, new Vector3(0, 0.3f, 0)).AddComponent<Ruby>();
        Trigger<RubyCollider>("RubyCollider", stair.ruby.transform, Vector3.zero, Vector3.one * 0.2f);

        if (mode == GameModeManager.SLASH)
        {
            GameObject rubble = Go("Rubble", g.transform, false);
            Rubble cut = rubble.AddComponent<Rubble>();
            cut.meshFilter = BoxMesh(rubble);
            cut.meshRenderer = rubble.AddComponent<MeshRenderer>();
            rubble.AddComponent<Rigidbody>().useGravity = false;
            stair.rubble = rubble;
        }
        else if (mode == GameModeManager.FLIP)
        {
            GameObject land = Go("Land", body, true, new Vector3(0, 0.1f, 0));
            stair.land = land.AddComponent<Land>();
            stair.land.landMeshFilter = BoxMesh(land);
            land.AddComponent<MeshRenderer>();
        }
        else if (mode == GameModeManager.SPIKE)
        {
            // Three spikes across the step on the ball's path: the two sides and the middle.
            Obstacles obstacles = g.AddComponent<Obstacles>();
            obstacles.obstacles = new GameObject[3];
            obstacles.colliders = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                Vector3 at = new Vector3(0, 0.3f, (i - 1) * 0.35f);
                obstacles.obstacles[i] = Go("Spike" + i, body, false, at);
                obstacles.obstacles[i].transform.localScale = Vector3.zero;
                SpikeCollider spike = Trigger<SpikeCollider>("SpikeCollider" + i, body, at, new Vector3(0.3f, 0.3f, 0.2f), false);
                spike.meshRenderer = obstacles.obstacles[i].AddComponent<MeshRenderer>();
                obstacles.colliders[i] = spike.gameObject;
            }
            stair.obstacles = obstacles;
        }
        else if (mode == GameModeManager.ONE_CHANCE)
        {
            // Steps start off to one side, alternately left and right, and slide across.
            stair.spawnPosition = k % 2 == 0
                ? new OneChanceSpawnPosition { spawnMinPos = -1.2f, spawnMaxPos = -0.8f }
                : new OneChanceSpawnPosition { spawnMinPos = 0.8f, spawnMaxPos = 1.2f };
        }
        return stair;
    }
}
