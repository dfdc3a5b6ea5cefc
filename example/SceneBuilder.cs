/*
 * The host's part of the Unity scene "test": builds the game scene from blank placeholders (named
 * boxes with a tag, layer and collider) where the real scene has models, sets the inspector values
 * the scripts need, keeps the prefab templates under an inactive holder and binds the animation
 * events that the clips would send. Public, so that the tests build the same scene.
 */
using System.Reflection;
using TMPro;
using UnityEngine;

/// <summary>
/// Build creates everything in a fixed order: the audio, the UI and its controllers, the player
/// with its drone and the police drone, the camera rig, and then the level, whose templates are
/// gathered under the inactive "Prefabs" object and handed to SpawningController. Every object
/// starts in Box, which names, parents and places it and adds a box collider only when a size is
/// passed, while Set reaches non-public fields by reflection. The helpers from Platform to Pattern
/// each return one template whose tags, triggers and child order are what the game scripts look
/// for. Program finds "GameController", "Accessories" and "Background" by name, so those names must
/// stay unique.
/// </summary>
public static class SceneBuilder
{
    /// <summary>
    /// One platform length; Platform centres a single stretch on its origin, so it reaches 36.192
    /// each way.
    /// </summary>
    const float LENGTH_OF_PLATFORM = 72.384f;

    /// <summary>
    /// Size of every marker trigger: 12 wide, the width of the platform ground, 40 tall and 1 deep,
    /// so it spans the road as a thin wall.
    /// </summary>
    static readonly Vector3 TRIGGER = new Vector3(12f, 40f, 1f);

    // The one placeholder helper: a named object under parent at a local position, with a box
    // collider when a size is given.
    public static GameObject Box(string name, Transform parent, float x, float y, float z, string tag = "Untagged", Vector3? size = null, bool isTrigger = true, string layer = "Default")
    {
        // The layer is given by name and turned into its index with LayerMask.NameToLayer.
        var go = new GameObject(name) { tag = tag, layer = LayerMask.NameToLayer(layer) };
        go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y, z);
        // Without a size there is no collider, and such boxes are only positions, parents or
        // component holders.
        if (size != null)
        {
            BoxCollider collider = go.AddComponent<BoxCollider>();
            collider.size = size.Value;
            // Colliders are triggers by default; ground, roofs, ramps and the player pass false to
            // get solid ones.
            collider.isTrigger = isTrigger;
        }
        return go;
    }

    static Vector3 Size(float x, float y, float z) => new Vector3(x, y, z);

    // Sets an inspector field, [SerializeField] private ones included.
    static void Set(object target, string field, object value)
    {
        // A wrong field name makes GetField return null, so the call throws rather than skipping.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }

    static TextMeshPro Text(string name, Transform parent) => Box(name, parent, 0f, 0f, 0f).AddComponent<TextMeshPro>();

    static T With<T>(string name, Transform parent) where T : Component, new() => Box(name, parent, 0f, 0f, 0f).AddComponent<T>();

    public static void Build()
    {
        // Templates under this inactive holder stay out of the running scene themselves;
        // SpawningController receives them through its prefab fields.
        Transform prefabs = Box("Prefabs", null, 0f, 0f, 0f).transform;
        prefabs.gameObject.SetActive(false);

        // ---------- audio ----------
        AudioController audio = Box("Audio", null, 0f, 0f, 0f).AddComponent<AudioController>();
        audio.soundsSource = With<AudioSource>("Sounds", audio.transform);
        audio.musicSource = With<AudioSource>("Music", audio.transform);
        audio.magnetSource = With<AudioSource>("MagnetLoop", audio.transform);
        audio.lietanieSource = With<AudioSource>("FlyingLoop", audio.transform);
        audio.sirensSource = With<AudioSource>("Sirens", audio.transform);
        audio.surfSource = With<AudioSource>("SurfLoop", audio.transform);
        audio.magnetSource.clip = new AudioClip("magnet");
        audio.lietanieSource.clip = new AudioClip("flying");
        audio.sirensSource.clip = new AudioClip("sirens");
        audio.surfSource.clip = new AudioClip("surf");
        audio.bgMusic = new AudioClip("bgMusic");
        audio.coinCollect = new[] { new AudioClip("coin1"), new AudioClip("coin2") };
        audio.batteryCollect = new[] { new AudioClip("battery1"), new AudioClip("battery2"), new AudioClip("battery3") };
        audio.jumps = new[] { new AudioClip("jump") };
        audio.roll = new[] { new AudioClip("roll") };
        // Every public AudioClip field still empty after the lines above gets a clip named after
        // the field, so a new single-clip field needs no line here; clip arrays are not touched
        // and must be set above.
        foreach (FieldInfo f in typeof(AudioController).GetFields())
        {
            if (f.FieldType == typeof(AudioClip) && f.GetValue(audio) == null) f.SetValue(audio, new AudioClip(f.Name));
        }

        // ---------- UI ----------
        Transform ui = Box("UI", null, 0f, 0f, 0f).transform;
        UIController uiController = Box("UIController", ui, 0f, 0f, 0f).AddComponent<UIController>();
        uiController.mainMenu = Box("MainMenu", ui, 0f, 0f, 0f);
        GameObject wholeIngameUI = Box("WholeIngameUI", ui, 0f, 0f, 0f);
        // Program prints this object's scale and local position at startup, and ResolutionManager
        // is handed it below.
        uiController.ingameUI = Box("IngameUI", wholeIngameUI.transform, 0f, 7f, -1.77f);
        Transform ingame = uiController.ingameUI.transform;
        uiController.scoreText = Text("Score", ingame);
        uiController.coinsText = Text("Coins", ingame);
        uiController.currentMissionInPause = Text("PauseMission", ingame);
        uiController.nextAbilityText = Text("NextAbility", ingame);
        uiController.completedMissionIcon = Box("CompletedMission", ingame, 0f, 0f, 0f);
        uiController.abilityBar = Box("AbilityBar", ingame, 0f, 0f, 0f);
        uiController.abilityBarFill = Box("Fill", uiController.abilityBar.transform, 0f, 0f, 0f).transform;
        uiController.abilityBar.SetActive(false);
        uiController.batteryParts = new[] { Box("Battery1", ingame, 0f, 0f, 0f), Box("Battery2", ingame, 0f, 0f, 0f), Box("Battery3", ingame, 0f, 0f, 0f) };
        uiController.resultScreen = Box("ResultScreen", ui, 0f, 0f, 0f);
        uiController.coinsCountResult = Text("BankResult", uiController.resultScreen.transform);
        uiController.resultScreen.SetActive(false);
        uiController.reviveWindow = Box("ReviveWindow", ui, 0f, 0f, 0f);
        // Like the ability bar and the result screen, the revive window starts hidden; Program
        // refuses the revive commands while it is inactive.
        uiController.reviveWindow.SetActive(false);
        GameObject shop = Box("Shop", ui, 0f, 0f, 0f);
        uiController.coinsCountText = Text("Bank", uiController.mainMenu.transform);
        // Program reaches the shop scroller through Host.Find("Accessories"), reading its local x
        // and calling SetTargetPosition on it.
        Box("Accessories", shop.transform, 0f, 1f, 2f).AddComponent<ScrollInShopForAccesories>();
        GameObject settings = Box("Settings", ui, 0f, 0f, 0f);
        audio.musicIcons = new[] { With<tk2dSprite>("MusicIcon", settings.transform) };
        audio.soundsIcons = new[] { With<tk2dSprite>("SoundsIcon", settings.transform) };

        GameObject blackOut = Box("BlackOut", ui, 0f, 0f, 0f);
        blackOut.AddComponent<tk2dSprite>();
        blackOut.AddComponent<AlphaSpriteController>();
        // The animator on the black-out object is what UIController uses as its black-out screen;
        // the sprite and AlphaSpriteController share that object.
        uiController.blackOutScreen = blackOut.AddComponent<Animator>();

        PoliceWarningScript warning = Box("PoliceWarning", ui, 0f, 0f, 0f).AddComponent<PoliceWarningScript>();
        warning.red = With<tk2dSprite>("Red", warning.transform);
        warning.blue = With<tk2dSprite>("Blue", warning.transform);
        warning.red.gameObject.SetActive(false);
        warning.blue.gameObject.SetActive(false);
        uiController.policeWarning = warning;

        // The mission window stays active: MissionsController sits on it.
        GameObject missionWindow = Box("MissionWindow", ui, 0f, 3f, 0f);
        uiController.missionWindow = missionWindow.AddComponent<Animator>();
        // Binds the MissionDown trigger of this animator to EventMissionOut at 3, in the same way
        // that BindPlayerEvents binds the player's events.
        Host.BindEvent(uiController.missionWindow, "MissionDown", "EventMissionOut", 3f);
        uiController.missionText = Text("MissionText", missionWindow.transform);

        LanguageController language = Box("Language", ui, 0f, 0f, 0f).AddComponent<LanguageController>();
        language.languageIcon = With<tk2dSprite>("LanguageIcon", settings.transform);
        // Fills every public TextMeshPro field with a text named after the field, and every
        // TextMeshPro[] field with a one-element array, all under the UI root.
        foreach (FieldInfo f in typeof(LanguageController).GetFields())
        {
            if (f.FieldType == typeof(TextMeshPro)) f.SetValue(language, Text(f.Name, ui));
            else if (f.FieldType == typeof(TextMeshPro[])) f.SetValue(language, new[] { Text(f.Name, ui) });
        }
        // These lines depend on the loop above having filled the fields; they move the tap-to-play
        // and amazing texts onto the screens that show them.
        language.tapToPlayText.transform.parent = uiController.mainMenu.transform;
        language.tapToPlayText.gameObject.AddComponent<TextIdleScale>();
        language.amazingText.transform.parent = uiController.resultScreen.transform;
        language.bonusText.gameObject.AddComponent<AlphaTextMeshProSetter>().alpha = 1f;
        // HighScore is only a position under the main menu; ResolutionManager gets it below.
        Transform highScore = Box("HighScore", uiController.mainMenu.transform, 0f, -1f, 0f).transform;

        // MissionsController and UIController share the same mission text object.
        missionWindow.AddComponent<MissionsController>().missionText = uiController.missionText;

        // ---------- player ----------
        GameObject playerObject = Box("Player", null, 0.1f, -7.45f, -12.93f, "Player", Size(1f, 2f, 1f), false);
        playerObject.GetComponent<BoxCollider>().center = new Vector3(0f, 1f, 0f);
        Transform playerTransform = playerObject.transform;
        Animator playerAnimator = playerObject.AddComponent<Animator>();
        playerObject.AddComponent<Rigidbody>();
        PlayerController player = playerObject.AddComponent<PlayerController>();
        uiController._playerController = player;
        // Body is a trigger from y 0 to 1.8 whose PlayerTriggerScript holds a reference back to
        // the player.
        GameObject body = Box("Body", playerTransform, 0f, 0.9f, 0f, "Player", Size(1f, 1.8f, 0.8f));
        body.AddComponent<PlayerTriggerScript>()._playerController = player;
        player.raycastingPosition = Box("RaycastPoint", playerTransform, 0f, 4.5f, 0f).transform;
        player.hipsTransform = Box("Hips", playerTransform, 0f, 1f, 0f).transform;
        player.coinsCollectingParticle = With<ParticleSystem>("CoinsParticle", playerTransform);
        player.poofParticle = With<ParticleSystem>("Poof", playerTransform);
        player.shadowRenderer = With<MeshRenderer>("Shadow", playerTransform);
        player.swipeArrow = Box("SwipeArrow", playerTransform, 0f, 2f, 2f);
        player.swipeArrow.AddComponent<Animator>();
        // Tuning values for PlayerController, set as they would be in the inspector.
        player.speedOfPlayer = 0.55f;
        player.speedOfChangingLine = 5f;
        player.heightOfJump = 0.3f;
        player.gravityModifier = 0.02f;
        player.speedOfFlyKoeficient = 1.2f;
        player.distanceWithMagnet = 300f;
        player.distanceWithSurf = 300f;
        // These go through Set, which reaches non-public fields as well.
        Set(player, "batteryPartCap", 3);
        Set(player, "maxDistanceForDestroy", 60f);
        Set(player, "minDistanceForDestroy", 5f);
        Set(player, "sceneMaterial", new Material("Scene"));
        Set(player, "coinsMaterial", new Material("Coins"));
        Set(player, "abilityMaterial", new Material("Ability"));
        BindPlayerEvents(playerAnimator);

        // ---------- drone and police drone ----------
        GameObject droneObject = Box("Drone", null, 1f, -5.2f, -13f, "Drone", Size(0.8f, 0.4f, 0.8f));
        droneObject.AddComponent<Rigidbody>();
        DroneMoving drone = droneObject.AddComponent<DroneMoving>();
        drone.animator = new[] { droneObject.AddComponent<Animator>() };
        // The drone point, hand and leg are children of the player, so they move with it.
        drone.transformForDrone = Box("DronePoint", playerTransform, 1f, 2.2f, 5f).transform;
        drone.positionOfHand = Box("Hand", playerTransform, 0.4f, 1.6f, 0.3f).transform;
        drone.positionOfLeg = Box("Leg", playerTransform, 0f, 0.2f, 0f).transform;
        drone.magnetParticles = Box("MagnetParticles", droneObject.transform, 0f, 0f, 0f);
        drone.trailParticles = With<ParticleSystem>("Trail", droneObject.transform);
        Box("Propeller", droneObject.transform, 0f, 0.3f, 0f).AddComponent<PropellerRotation>();
        player.droneMoving = drone;

        GameObject policeObject = Box("PoliceDrone", null, 0f, 0f, -30f);
        policeObject.AddComponent<Animator>();
        PoliceDroneMoving police = policeObject.AddComponent<PoliceDroneMoving>();
        police.playerTransform = playerTransform;
        police.playerTransformForKill = player.hipsTransform;
        police.offsetBehindPlayer = 15f;
        police.closestDistance = 4f;
        // The police drone starts inactive at z -30; the player keeps it in policeDrone.
        policeObject.SetActive(false);
        player.policeDrone = police;

        // ---------- camera ----------
        GameObject rig = Box("CameraRig", null, 0.1f, -3.5f, -20.93f);
        CameraFollowScript follow = rig.AddComponent<CameraFollowScript>();
        follow.playerPosition = playerTransform;
        follow.dronePosition = droneObject.transform;
        follow.speedOfFollowing = 5f;
        // The MainCamera tag is what Camera.main finds, and Program reads the far clip plane
        // through it.
        GameObject cameraObject = Box("MainCamera", rig.transform, 0f, 0f, 0f, "MainCamera");
        cameraObject.AddComponent<Camera>();
        cameraObject.AddComponent<EZCameraShake.CameraShaker>();
        LODSystem lod = rig.AddComponent<LODSystem>();
        // Background is a root object at z 200, shared by LODSystem and the player's bgPosition
        // field; Program prints its z.
        lod.bgPlane = Box("Background", null, 0f, 0f, 200f).transform;
        Set(player, "bgPosition", lod.bgPlane);
        ResolutionManager resolution = rig.AddComponent<ResolutionManager>();
        resolution.shopScreen = shop;
        resolution.settingsScreen = settings;
        resolution.ingameUI = uiController.ingameUI;
        resolution.wholeIngameUI = wholeIngameUI;
        resolution.missionWindow = missionWindow.transform;
        resolution.tapToPlay = language.tapToPlayText.transform;
        resolution.highScore = highScore;

        Box("Skyline", null, 0f, 20f, 300f).AddComponent<FakeYorkMovingScript>().playerTransform = playerTransform;
        // SwipeController reads the mouse that Program.Swipe drives over three frames.
        Box("Input", null, 0f, 0f, 0f).AddComponent<SwipeController>().durationOfSwipe = 0.5f;

        // ---------- level ----------
        SpawningController spawning = Box("Spawning", null, 0f, 0f, 0f).AddComponent<SpawningController>();
        spawning.playerTransform = playerTransform;
        spawning.droneTransform = droneObject.transform;
        spawning.offsetForSpawningNextPattern = 10f;
        // Only the two tunnel templates get the tunnel triggers, and the name prefix "Long" alone
        // doubles the length.
        spawning.prefabOfBakerStreetPlatform = Platform("BakerStreetPlatform", prefabs, false);
        spawning.prefabOfParkPlatform = Platform("ParkPlatform", prefabs, false);
        spawning.prefabOfTunelPlatform = Platform("TunelPlatform", prefabs, true);
        spawning.prefabOfLongTunelPlatform = Platform("LongTunelPlatform", prefabs, true);
        spawning.starterPlatform = Platform("StarterPlatform", null, false);
        // The starter platform is live in the scene, not a template; at y -7.61 its ground, 0.72
        // thick, tops out at -7.25.
        spawning.starterPlatform.transform.position = new Vector3(0f, -7.61f, 0f);
        // PatternPoint sits 40 ahead on the starter platform and its trigger 50 behind that, at z
        // -10 on the platform.
        GameObject patternPoint = Box("PatternPoint", spawning.starterPlatform.transform, 0f, 0f, 40f);
        Box("SpawnPatternInPlatform", patternPoint.transform, 0f, 0f, -50f, "SpawnPatternInPlatform", TRIGGER);

        GameObject bus = Bus("Bus", prefabs, ObstacleType.BUS);
        GameObject busMoving = Bus("BusMoving", prefabs, ObstacleType.BUS_MOVING);
        // Each category takes a two-element array; the same template fills both slots, and trucks
        // reuse the bus while moving cars reuse the moving bus.
        spawning.prefabOfBus = new[] { bus, bus };
        spawning.prefabOfTruck = new[] { bus, bus };
        spawning.prefabOfBusMoving = new[] { busMoving, busMoving };
        spawning.prefabOfCarMoving = new[] { busMoving, busMoving };
        // A car is a low jump obstacle 1.2 high with a jump checker behind it.
        GameObject car = Obstacle("Car", prefabs, ObstacleType.CAR, "Jump", 1.2f, "JumpChecker");
        spawning.prefabOfCar = new[] { car, car };
        spawning.prefabOfTruckNabeh = Nabeh(prefabs);
        spawning.prefabOfObstacleJump = Obstacle("ZatarasaJump", prefabs, ObstacleType.ZATARASA_JUMP, "Jump", 1f, "JumpChecker");
        spawning.prefabOfObstacleSlide = Obstacle("ZatarasaSlide", prefabs, ObstacleType.ZATARASA_SLIDE, "Roll", 4f, "SlideChecker");
        spawning.prefabOfObstacleJumpOrSlide = Obstacle("ZatarasaJumpOrSlide", prefabs, ObstacleType.ZATARASA_JUMP, "RollOrJump", 1f, "JumpOrSlideChecker");
        spawning.prefabOfObstacleWall = Obstacle("Wall", prefabs, ObstacleType.ZATARASA_UPLNA, "Wall", 4f, null);
        spawning.prefabOfObstacleTree = Obstacle("Tree", prefabs, ObstacleType.TREE, "Wall", 6f, null);
        spawning.prefabOfObstacleColumn = Obstacle("Column", prefabs, ObstacleType.COLUMN, "TowerWall", 15f, null);
        // A police drone to shoot down in drone rage: its model first, a box as tall as the lanes.
        GameObject policeDroneObstacle = Box("PoliceDroneObstacle", prefabs, 0f, 0f, 0f, "Untagged", Size(9f, 16f, 2f));
        // Centred 8 up, the box spans y 0 to 16, and at 9 wide it covers x -4.5 to 4.5, all three
        // lanes at -3, 0 and 3.
        policeDroneObstacle.GetComponent<BoxCollider>().center = new Vector3(0f, 8f, 0f);
        policeDroneObstacle.AddComponent<ObstacleScript>().obstacleType = ObstacleType.POLICE_DRONE;
        Box("Model", policeDroneObstacle.transform, 0f, 11.7f, 0f);
        policeDroneObstacle.AddComponent<PoliceDroneObstacle>().poof = With<ParticleSystem>("Poof", policeDroneObstacle.transform);
        spawning.prefabOfObstaclePoliceDrone = policeDroneObstacle;

        spawning.coinPrefab = Pickup("Coin", prefabs);
        spawning.batteryPrefab = Pickup("Battery", prefabs);
        // Only the battery pickup is flagged; all pickups otherwise share one layout.
        spawning.batteryPrefab.GetComponent<AbilityScript>().isBattery = true;
        spawning.magnetPrefab = Pickup("Magnet", prefabs);
        spawning.multiplierPrefab = Pickup("Multiplier", prefabs);
        spawning.flyPrefab = Pickup("Fly", prefabs);
        // The special coin has no collider of its own, only a Model child.
        spawning.coinSpecialPrefab = Box("CoinSpecial", prefabs, 0f, 0f, 0f);
        Box("Model", spawning.coinSpecialPrefab.transform, 0f, 0f, 0f);
        spawning.coinSpecialPrefab.AddComponent<CoinSpecial>();
        spawning.shotPrefab = Box("Shot", prefabs, 0f, 0f, 0f, "Shot", Size(0.5f, 0.5f, 0.5f));
        spawning.shotPrefab.AddComponent<Rigidbody>();
        // Shots get a tag, a trigger box, a Rigidbody and a speed of 60.
        Set(spawning.shotPrefab.AddComponent<ShotInfo>(), "speed", 60f);

        // Points are (lane x, distance z, type) with lanes at x -3, 0 and 3; the two ints are the
        // number of parts and the number of coin routes.
        spawning.easyPatternsPrefabs = new[]
        {
            Pattern("EasyPattern1", prefabs, 10, 1, (0f, 20f, ObstacleType.ZATARASA_JUMP), (-3f, 40f, ObstacleType.BUS), (3f, 40f, ObstacleType.ZATARASA_SLIDE)),
            Pattern("EasyPattern2", prefabs, 10, 2, (3f, 15f, ObstacleType.CAR), (0f, 35f, ObstacleType.ZATARASA_UPLNA), (-3f, 50f, ObstacleType.TREE)),
            Pattern("EasyPattern3", prefabs, 10, 1, (-3f, 30f, ObstacleType.BUS_MOVING), (-3f, 45f, ObstacleType.BUS_MOVING_FOLLOWER), (3f, 30f, ObstacleType.ZATARASA_JUMP))
        };
        spawning.mediumPatternsPrefab = new[]
        {
            Pattern("MediumPattern1", prefabs, 10, 2, (0f, 20f, ObstacleType.NABEH), (3f, 20f, ObstacleType.BUS_WITHOUT_FRONT), (-3f, 40f, ObstacleType.CAR_MOVING)),
            Pattern("MediumPattern2", prefabs, 10, 1, (0f, 25f, ObstacleType.CAR_OR_BUS_MOVING), (3f, 40f, ObstacleType.COLUMN), (-3f, 40f, ObstacleType.ZATARASA_JUMP))
        };
        spawning.hardPatternsPrefab = new[]
        {
            Pattern("HardPattern1", prefabs, 12, 2, (-3f, 20f, ObstacleType.BUS_MOVING_WITHOUT_FRONT), (-3f, 35f, ObstacleType.BUS_MOVING_FOLLOWER_WITOUT_FRONT), (0f, 30f, ObstacleType.ZATARASA_UPLNA), (3f, 45f, ObstacleType.ZATARASA_SLIDE)),
            Pattern("HardPattern2", prefabs, 12, 1, (0f, 20f, ObstacleType.TREE), (3f, 30f, ObstacleType.BUS), (-3f, 30f, ObstacleType.BUS), (0f, 50f, ObstacleType.ZATARASA_JUMP))
        };
        spawning.shortPatternsPrefab = new[]
        {
            Pattern("shortPattern", prefabs, 8, 1, (0f, 10f, ObstacleType.ZATARASA_JUMP), (3f, 25f, ObstacleType.ZATARASA_SLIDE), (-3f, 40f, ObstacleType.BUS))
        };

        // Drone rage: police drones to shoot down, the next pattern far ahead, and its end.
        GameObject destroying = Pattern("DestroyingPattern", prefabs, 20, 1, (0f, 30f, ObstacleType.POLICE_DRONE), (-3f, 50f, ObstacleType.POLICE_DRONE), (3f, 70f, ObstacleType.POLICE_DRONE), (0f, 90f, ObstacleType.POLICE_DRONE), (-3f, 110f, ObstacleType.POLICE_DRONE));
        // The last two children are StartOfPattern and EndOfPattern, because Pattern adds them
        // after the points and routes; they are retagged and moved to 60 and 135.
        Marker(destroying.transform.GetChild(destroying.transform.childCount - 2), "SpawnPatternInDestroying", 60f);
        Marker(destroying.transform.GetChild(destroying.transform.childCount - 1), "EndOfDestroying", 135f);
        spawning.destroyingPatternsPrefab = new[] { destroying };

        // Coins in the air while flying, up at the flying height.
        GameObject inAir = Box("CoinsInAirPattern", prefabs, 0f, 0f, 0f);
        inAir.AddComponent<PatternObstacleController>().containsOnlyCoins = true;
        // Each route runs from z 20 to 140 at a 2.5 spacing, giving (140 - 20) / 2.5 + 1 = 49
        // coins per lane.
        inAir.AddComponent<CoinsInAirScript>().coinRoutes = new[] { Route(inAir.transform, -3f, 10.6f, 20f, 140f), Route(inAir.transform, 0f, 10.6f, 20f, 140f), Route(inAir.transform, 3f, 10.6f, 20f, 140f) };
        Box("EndOfFlying", inAir.transform, 0f, 0f, 150f, "EndOfFlying", TRIGGER);
        spawning.coinInAirPrefab = new[] { inAir };

        // The first start's tutorial: a swipe hint before each stage and a checkpoint after it.
        GameObject tutorial = Pattern("TutorialPattern", prefabs, 26, 1, (0f, 30f, ObstacleType.ZATARASA_UPLNA), (-3f, 30f, ObstacleType.ZATARASA_UPLNA), (3f, 70f, ObstacleType.ZATARASA_UPLNA), (-3f, 110f, ObstacleType.ZATARASA_JUMP), (0f, 110f, ObstacleType.ZATARASA_JUMP), (3f, 110f, ObstacleType.ZATARASA_JUMP), (-3f, 150f, ObstacleType.ZATARASA_SLIDE), (0f, 150f, ObstacleType.ZATARASA_SLIDE), (3f, 150f, ObstacleType.ZATARASA_SLIDE));
        tutorial.GetComponent<PatternObstacleController>().tutorialPattern = true;
        // Markers hang under the first coin route, not the pattern, so the pattern's child order
        // and the route's coin list stay as built.
        Transform markers = tutorial.GetComponent<PatternObstacleController>().coinsRoutes[0].transform;
        // Each hint comes 20 before its stage and each checkpoint after it: hint 10, walls at 30,
        // checkpoint 40; hint 50, wall at 70, checkpoint 80; hint 90, jumps at 110, checkpoint
        // 120; hint 130, slides at 150, checkpoint 165.
        foreach (float z in new[] { 10f, 50f, 90f, 130f }) Box("TutorialSwipe", markers, 0f, 0f, z, "TutorialSwipe", TRIGGER);
        Box("CheckPoint1", markers, 0f, 0f, 40f, "CheckPoint1", TRIGGER);
        Box("CheckPoint2", markers, 0f, 0f, 80f, "CheckPoint2", TRIGGER);
        Box("CheckPoint3", markers, 0f, 0f, 120f, "CheckPoint3", TRIGGER);
        Box("CheckPoint4", markers, 0f, 0f, 165f, "CheckPoint4", TRIGGER);
        spawning.tutorialPatternPrefab = tutorial;

        Box("GameController", null, 0f, 0f, 0f).AddComponent<GameController>();
    }

    /// <summary>
    /// Each call ties an animator name to the PlayerController method the clip would call, at the
    /// time given last; one name may carry several events, and several names share a method through
    /// the loops.
    /// </summary>
    static void BindPlayerEvents(Animator animator)
    {
        Host.BindEvent(animator, "StartRunning", "EventStartGame", 0.5f);
        Host.BindEvent(animator, "Run", "EventStartRunning", 0f);
        Host.BindEvent(animator, "JumpNormal", "EventStartJumping", 0f);
        Host.BindEvent(animator, "JumpNormal", "JumpEnded", 0.9f);
        Host.BindEvent(animator, "Rolling", "EventStartRolling", 0f);
        Host.BindEvent(animator, "Rolling", "EventStartRunning", 0.7f);
        Host.BindEvent(animator, "Stumble", "EventStumbled", 0f);
        Host.BindEvent(animator, "Stumble", "EventEndStumble", 0.6f);
        foreach (string trigger in new[] { "JumpLeft", "SurfLeft" }) Host.BindEvent(animator, trigger, "EventJumpLeft", 0f);
        foreach (string trigger in new[] { "JumpRight", "SurfRight" }) Host.BindEvent(animator, trigger, "EventJumpRight", 0f);
        Host.BindEvent(animator, "FlyLeft", "EventFlyLeft", 0f);
        Host.BindEvent(animator, "FlyRight", "EventFlyRight", 0f);
        foreach (string trigger in new[] { "Fall", "SurfFall" }) Host.BindEvent(animator, trigger, "EventStartFalling", 0f);
        Host.BindEvent(animator, "Fly", "EventMoveDroneToHandPos", 0.2f);
        Host.BindEvent(animator, "Surfing", "EventMoveDroneDownToSurf", 0f);
        Host.BindEvent(animator, "Surfing", "EventMoveDroneToSurfPos", 0.3f);
        Host.BindEvent(animator, "Surfing", "JumpEndedOnSurf", 0.9f);
        Host.BindEvent(animator, "SurfJump", "EventStartJumping", 0f);
        Host.BindEvent(animator, "SurfJump", "JumpEndedOnSurf", 0.9f);
        Host.BindEvent(animator, "SurfRoll", "EventStartRollingOnSurf", 0f);
        Host.BindEvent(animator, "SurfRoll", "EventEndRollingOnSurf", 0.7f);
        foreach (string trigger in new[] { "Crash", "DieForward" }) Host.BindEvent(animator, trigger, "EventDie", 0f);
    }

    // A stretch of street 72.384 long around its origin, ground on "Walkable"; tunnels lower the
    // camera inside and spawn a pattern of their own. The long tunnel is two stretches long.
    static GameObject Platform(string name, Transform parent, bool tunnel)
    {
        // Only the name decides the length: "LongTunelPlatform" is double, and every other
        // platform is single, tunnel or not.
        bool isLong = name.StartsWith("Long");
        float length = isLong ? LENGTH_OF_PLATFORM * 2f : LENGTH_OF_PLATFORM;
        // end is the far edge: 36.192 for a single stretch and 108.576 for a long one; both start
        // at -36.192.
        float end = length - LENGTH_OF_PLATFORM / 2f;
        GameObject platform = Box(name, parent, 0f, 0f, 0f);
        // Ground is centred at end - length / 2, which is 0 for a single stretch and 36.192 for a
        // long one, so the extra length goes forward.
        Box("Ground", platform.transform, 0f, 0f, end - length / 2f, "Ground", Size(12f, 0.72f, length), false, "Walkable");
        PlatformScript script = platform.AddComponent<PlatformScript>();
        // The spawn trigger sits at the origin; the long tunnel tags it SpawnNextTunel instead of
        // SpawnNext.
        script.spawnCollider = Box(isLong ? "SpawnNextTunel" : "SpawnNext", platform.transform, 0f, 0f, 0f, isLong ? "SpawnNextTunel" : "SpawnNext", TRIGGER);
        // Despawn lies 10 past the far edge, at 46.192 or 118.576.
        Box("Despawn", platform.transform, 0f, 0f, end + 10f, "Despawn", TRIGGER);
        if (tunnel)
        {
            platform.AddComponent<SpawnPatternOnShortTunel>();
            // Camera down at -34 and the end change at -30 come just after the near edge; camera
            // up comes 2 before the far edge.
            Box("CameraDown", platform.transform, 0f, 0f, -34f, "CameraDown", TRIGGER);
            Box("ChangeEndPosition", platform.transform, 0f, 0f, -30f, "ChangeEndPosition", TRIGGER);
            Box("CameraUp", platform.transform, 0f, 0f, end - 2f, "CameraUp", TRIGGER);
        }
        return platform;
    }

    // An obstacle of one lane on the ground (local y 0.45): one trigger box with the tag that
    // PlayerTriggerScript reads, and a mission checker just past it where one is named.
    static GameObject Obstacle(string name, Transform parent, ObstacleType type, string tag, float height, string checker)
    {
        GameObject obstacle = Box(name, parent, 0f, 0f, 0f);
        obstacle.AddComponent<ObstacleScript>().obstacleType = type;
        // The block's bottom stays at 0.45 for any height: height 4 centres it at 2.45, so it
        // spans 0.45 to 4.45.
        Box("Block", obstacle.transform, 0f, 0.45f + height / 2f, 0f, tag, Size(2.6f, height, 1f));
        // The checker spans z 1 to 2, just past the block's z -0.5 to 0.5, and y 0.45 to 4.45.
        if (checker != null) Box(checker, obstacle.transform, 0f, 2.45f, 1.5f, checker, Size(2.6f, 4f, 1f));
        return obstacle;
    }

    // A bus: a deadly front, side walls that bounce, and a roof to run on. Moving buses carry it
    // in their first child, with coin points on the roof.
    static GameObject Bus(string name, Transform parent, ObstacleType type)
    {
        GameObject bus = Box(name, parent, 0f, 0f, 0f);
        ObstacleScript obstacle = bus.AddComponent<ObstacleScript>();
        obstacle.obstacleType = type;
        // A plain bus takes the colliders itself; every other type gets a Body child, made before
        // any other child, to carry them.
        Transform shape = type == ObstacleType.BUS ? bus.transform : Box("Body", bus.transform, 0f, 0f, 0f).transform;
        // Front spans z 0 to 1 and y 0.45 to 4.15; the sides run from z 0.5 to 10.5 with outer
        // edges at x ±1.5; the roof covers z 1.5 to 10.5 with its top at 4.2.
        obstacle.frontCollider = Box("Front", shape, 0f, 2.3f, 0.5f, "Wall", Size(2.6f, 3.7f, 1f)).GetComponent<BoxCollider>();
        Box("LeftSide", shape, -1.3f, 2.3f, 5.5f, "LeftWall", Size(0.4f, 3.7f, 10f));
        Box("RightSide", shape, 1.3f, 2.3f, 5.5f, "RightWall", Size(0.4f, 3.7f, 10f));
        Box("Roof", shape, 0f, 3.85f, 6f, "Ground", Size(2.6f, 0.7f, 9f), false, "Walkable");
        if (type != ObstacleType.BUS)
        {
            BusMovingScript moving = bus.AddComponent<BusMovingScript>();
            moving.busSound = bus.AddComponent<AudioSource>();
            // Coin points sit at y 5.2, one above the roof's top, at z 4, 6.5 and 9.
            moving.coinsPositions = new[] { Box("CoinPoint", shape, 0f, 5.2f, 4f).transform, Box("CoinPoint", shape, 0f, 5.2f, 6.5f).transform, Box("CoinPoint", shape, 0f, 5.2f, 9f).transform };
        }
        return bus;
    }

    // A truck with a ramp up to its roof; the ramp's zone lets side walls bounce.
    static GameObject Nabeh(Transform parent)
    {
        GameObject truck = Box("TruckNabeh", parent, 0f, 0f, 0f);
        truck.AddComponent<ObstacleScript>().obstacleType = ObstacleType.NABEH;
        for (int i = 0; i < 5; i++)
        {
            // Five steps 0.75 high and 1.6 deep: step 0 covers y 0.45 to 1.2 at z 0.2 to 1.8, and
            // step 4 reaches y 4.2 at z 6.6 to 8.2.
            Box("Ramp", truck.transform, 0f, 0.45f + 0.75f * i + 0.375f, 1f + 1.6f * i, "Ground", Size(2.6f, 0.75f, 1.6f), false, "Walkable");
        }
        Box("NabehZone", truck.transform, 0f, 2.3f, 4.5f, "Nabeh", Size(2.6f, 4f, 9f));
        Box("LeftSide", truck.transform, -1.3f, 2.3f, 10f, "LeftWall", Size(0.4f, 3.7f, 10f));
        Box("RightSide", truck.transform, 1.3f, 2.3f, 10f, "RightWall", Size(0.4f, 3.7f, 10f));
        // The roof spans z 8 to 16 with its top at 4.2, level with the last ramp step.
        Box("Roof", truck.transform, 0f, 3.85f, 12f, "Ground", Size(2.6f, 0.7f, 8f), false, "Walkable");
        return truck;
    }

    /// <summary>
    /// Name and tag both become the given tag, and the marker moves to z on the pattern's axis.
    /// </summary>
    static void Marker(Transform marker, string tag, float z)
    {
        marker.name = tag;
        marker.gameObject.tag = tag;
        marker.localPosition = new Vector3(0f, 0f, z);
    }

    /// <summary>
    /// The tag doubles as the name, and every pickup is a 0.8 trigger cube with a Model child and
    /// an AbilityScript whose magnet range is 15.
    /// </summary>
    static GameObject Pickup(string tag, Transform parent)
    {
        GameObject pickup = Box(tag, parent, 0f, 0f, 0f, tag, Size(0.8f, 0.8f, 0.8f));
        Box("Model", pickup.transform, 0f, 0f, 0f);
        Set(pickup.AddComponent<AbilityScript>(), "distanceToCollectWithMagnet", 15f);
        return pickup;
    }

    static CoinRouteScript Route(Transform pattern, float x, float y, float from, float to)
    {
        CoinRouteScript route = Box("CoinRoute", pattern, 0f, 0f, 0f).AddComponent<CoinRouteScript>();
        // Coins are placed every 2.5 from from, including to when the span divides evenly;
        // otherwise the cast drops the remainder, so 8 to 20 gives 5 coins, at 8 to 18.
        int count = (int)((to - from) / 2.5f) + 1;
        route.coinTransforms = new Transform[count];
        for (int i = 0; i < count; i++) route.coinTransforms[i] = Box("CoinPoint", route.transform, x, y, from + 2.5f * i).transform;
        return route;
    }

    // Obstacle points first, then the coin routes, then the pattern's start and end markers, as
    // PatternObstacleController.Awake counts them.
    static GameObject Pattern(string name, Transform parent, int parts, int routes, params (float x, float z, ObstacleType type)[] points)
    {
        GameObject pattern = Box(name, parent, 0f, 0f, 0f);
        PatternObstacleController controller = pattern.AddComponent<PatternObstacleController>();
        controller.numberOfParts = parts;
        // Length is parts times LENGTH_OF_PART; coin routes run from 8 to 8 before the end, and
        // the end marker sits 5 past it.
        float length = parts * PatternObstacleController.LENGTH_OF_PART;
        foreach ((float x, float z, ObstacleType type) in points)
        {
            Box("Point", pattern.transform, x, 0f, z).AddComponent<ObstacleScript>().obstacleType = type;
        }
        controller.coinsRoutes = new CoinRouteScript[routes];
        // The first route runs in the middle lane at x 0, and every further one at x 3.
        for (int i = 0; i < routes; i++) controller.coinsRoutes[i] = Route(pattern.transform, i == 0 ? 0f : 3f, 1.2f, 8f, length - 8f);
        Box("StartOfPattern", pattern.transform, 0f, 0f, 5f, "StartOfPattern", TRIGGER);
        Box("EndOfPattern", pattern.transform, 0f, 0f, length + 5f, "EndOfPattern", TRIGGER);
        return pattern;
    }
}
