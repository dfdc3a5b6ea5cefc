/*
 * Builds object pools for the track in Awake, then hands out platforms, obstacles, pickups and
 * patterns from them on request. Start lays down the opening platforms and clears all patterns,
 * and the same two steps rerun on each RESTART_GAME_DELEGATE. Platforms are placed a given number
 * of platform lengths ahead of the platform passed in. Patterns are chained along z through
 * _fEndOfLastPattern, and each new one starts offsetForSpawningNextPattern past the previous end.
 * While a Tunel platform is pending (_bCanSpawnTunel false, _fPositionOfTunel set), the pattern
 * spawners fit, shorten or skip patterns in front of it.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pooled objects stay in the scene and are recycled by toggling their active flag; the Get methods
/// below treat an inactive object as free and leave activating it to the caller.
/// </summary>
public class SpawningController : MonoBehaviour {

    [Header("Prefabs of platforms")]
    public GameObject prefabOfBakerStreetPlatform;
    public GameObject prefabOfParkPlatform;
    public GameObject prefabOfTunelPlatform;
    public GameObject prefabOfLongTunelPlatform;

    [Header("Prefabs of obstacles")]
    public GameObject[] prefabOfCar;
    /// <summary>
    /// The car, moving car, truck, bus and moving bus arrays are only read at indices 0 and 1, each
    /// picked with even odds, so each needs at least two entries.
    /// </summary>
    public GameObject[] prefabOfCarMoving;
    public GameObject[] prefabOfTruck;
    public GameObject prefabOfTruckNabeh;
    public GameObject[] prefabOfBus;
    public GameObject[] prefabOfBusMoving;
    public GameObject prefabOfObstacleSlide;
    public GameObject prefabOfObstacleJump;
    public GameObject prefabOfObstacleJumpOrSlide;
    public GameObject prefabOfObstacleWall;
    public GameObject prefabOfObstacleTree;
    public GameObject prefabOfObstacleColumn;
    public GameObject prefabOfObstaclePoliceDrone;


    [Header("Prefabs of Patterns")]
    public GameObject[] easyPatternsPrefabs;
    /// <summary>
    /// Awake builds one instance per prefab in these arrays. The easy, medium, hard and short
    /// spawners choose only among inactive instances, so each of those patterns can be live at most
    /// once.
    /// </summary>
    public GameObject[] mediumPatternsPrefab;
    public GameObject[] hardPatternsPrefab;
    public GameObject[] coinInAirPrefab;
    public GameObject[] shortPatternsPrefab;
    public GameObject[] destroyingPatternsPrefab;
    /// <summary>
    /// Instantiated anew on every SpawnTutorialPattern call instead of being pooled in Awake.
    /// </summary>
    public GameObject tutorialPatternPrefab;

    [Header("Prefabs Abilities")]
    public GameObject coinPrefab;
    public GameObject coinSpecialPrefab;
    public GameObject magnetPrefab;
    public GameObject multiplierPrefab;
    public GameObject flyPrefab;
    public GameObject batteryPrefab;
    public GameObject shotPrefab;

    [Header("Pool of Obstacles")]
    public List<GameObject> poolOfBuses;
    /// <summary>
    /// Filled in Awake, where each loop indexes [i] right after Add, so these lists are expected to
    /// start empty. poolOfBuses mixes buses and trucks. poolOfColumns gets no starting instances
    /// and grows only through GetNextFreeColumn.
    /// </summary>
    public List<GameObject> poolOfMovingBuses;
    public List<GameObject> poolOfTruckNabeh;
    public List<GameObject> poolOfCars;
    public List<GameObject> poolOfMovingCars;
    public List<GameObject> poolOfZatarasaJump;
    public List<GameObject> poolOfZatarasaSlide;
    public List<GameObject> poolOfZatarasaUplna;
    public List<GameObject> poolOfTree;
    public List<GameObject> poolOfColumns;
    public List<GameObject> poolOfPoliceDrones;


    [Header("Pool of Platforms")]
    public List<GameObject> poolOfBakerStreetPlatforms;
    public List<GameObject> poolOfParkPlatforms;
    public List<GameObject> poolOfTunelPlatforms;
    public List<GameObject> poolOfLongTunelPlatforms;
    

    [Header("Pool of Patterns")]
    public GameObject[] poolOfEasyPatterns;
    /// <summary>
    /// Awake replaces these arrays with new ones sized to the matching prefab arrays, so anything
    /// assigned here in the inspector is discarded.
    /// </summary>
    public GameObject[] poolOfMediumPatterns;
    public GameObject[] poolOfHardPatterns;
    public GameObject[] poolOfCoinInAir;
    public GameObject[] poolOfShortPatterns;
    public GameObject[] poolOfDestroyingPatterns;
    /// <summary>
    /// Collects every tutorial instance created, so SpawnStarterPlatforms and SpawnStarterPatterns
    /// can deactivate them on restart.
    /// </summary>
    public List<GameObject> poolOfTutorialPatterns;

    [Header("Pool of Abilities")]
    public List<GameObject> poolOfCoins;
    public List<GameObject> poolOfCoinsSpecial;
    /// <summary>
    /// Awake creates one instance of each of these. GetNextAbility hands one out only while it is
    /// inactive.
    /// </summary>
    public GameObject magnet;
    public GameObject multiplier;
    public GameObject fly;
    public List<GameObject> poolOfBattery;
    public List<GameObject> poolOfShots;

    [Header("Variables")]
    public float offsetForSpawningNextPattern;
    /// <summary>
    /// Given to every moving bus and car when it is created, including those made in Awake, so it
    /// must be assigned in the inspector.
    /// </summary>
    public Transform playerTransform;
    /// <summary>
    /// Assigned to coins and batteries each time they are handed out, not only when they are
    /// created.
    /// </summary>
    public Transform droneTransform;

    [Header("Starter platform")]
    public GameObject starterPlatform;

    [Header("Current patterns")]
    public List<PatternObstacleController> listCurrentPatterns;
    /// <summary>
    /// Set by SpawnNextDestroyingPattern and searched by DespawnObjectClosestToYou, so it must be
    /// set before that search runs while DESTROY_ON is true.
    /// </summary>
    public PatternObstacleController currentDestroyingPattern;

    //instance
    private static SpawningController _instance;
    /// <summary>
    /// The setter ignores every assignment once a non-null value is stored, so a second
    /// SpawningController's Awake leaves the first one as Instance.
    /// </summary>
    public static SpawningController Instance
    {
        get { return _instance; }
        set
        {
            if (_instance == null)
            {
                _instance = value;
            }
        }
    }

    //Varibles
    //onstants
    private const float lengthOfPlatform = 72.384f; //dlzka platformy jednej

    //private
    private int _iCountOfPlatformsStarter;
    /// <summary>
    /// How many platform lengths ahead of the current platform the next one goes. SpawnNextPlatform
    /// changes it, and _iCountOfPlatformsStarter holds the starting value that restarts restore.
    /// </summary>
    private int countOfSpawnedPlatforms = 5;
    /// <summary>
    /// Z at which the most recently chained pattern ends. The 136.5 start value is replaced by 70
    /// as soon as Start calls SpawnStarterPlatforms.
    /// </summary>
    private float _fEndOfLastPattern = 136.5f;
    /// <summary>
    /// Z of the last Tunel or LongTunel platform placed; only read while _bCanSpawnTunel is false,
    /// and set to 0 by SpawnStarterPlatforms.
    /// </summary>
    private float _fPositionOfTunel;
    /// <summary>
    /// Platforms spawned since the last Tunel or reset; a new Tunel needs it above 6.
    /// </summary>
    private int _iCounterForNextTunelSpawn;
    /// <summary>
    /// Turned false when a Tunel is placed. SpawnNextPattern with changeEndLast,
    /// ChangeEndOfLastInTunel or SpawnStarterPatterns turn it true again. While it is false,
    /// pattern placement checks room before _fPositionOfTunel.
    /// </summary>
    private bool _bCanSpawnTunel = true;
    /// <summary>
    /// End z of the pattern from SpawnNextPatternForTunel, held until ChangeEndOfLastInTunel
    /// commits it.
    /// </summary>
    private float _fNextEndOfLast;

    /// <summary>
    /// Turned true when the tutorial pattern spawns; SpawnNextPattern only spawns the tutorial
    /// while this is false.
    /// </summary>
    public bool wasSpawnedTutorial = false;
    /// <summary>
    /// Round-robin cursor for GetNextFreeCoin; nextBatteryIndex below does the same for batteries.
    /// </summary>
    private int nextCoinIndex = 0;
    private int nextBatteryIndex = 0;
    // Use this for initialization

    private void Awake()
    {
        // Pools are built here so they exist before any Start in the scene asks for objects.
        Instance = this;
        GetPoolOfObjects();
    }

    /// <summary>
    /// Runs after Awake, so the pools used by the two starter methods are already filled.
    /// </summary>
    void Start ()
    {
        // Saved before SpawnNextPlatform begins changing countOfSpawnedPlatforms, so each restart
        // starts from the same spacing.
        _iCountOfPlatformsStarter = countOfSpawnedPlatforms;

        SpawnStarterPlatforms();
        SpawnStarterPatterns();

        // Delegates run in subscription order, so on restart platforms are reset before patterns,
        // matching the order above.
        GameController.RESTART_GAME_DELEGATE += SpawnStarterPlatforms;
        GameController.RESTART_GAME_DELEGATE += SpawnStarterPatterns;
    }

    /// <summary>
    /// Deactivates every pooled platform and tutorial pattern, reactivates the starter platform,
    /// and fills slots 1 to countOfSpawnedPlatforms - 1 with random BakerStreet or Park platforms
    /// at z = lengthOfPlatform * slot. With the default count of 5 they land at 72.384, 144.768,
    /// 217.152 and 289.536.
    /// </summary>
    public void SpawnStarterPlatforms()
    {
        countOfSpawnedPlatforms = _iCountOfPlatformsStarter;
        // 0 means no pending Tunel; _bCanSpawnTunel itself is reset by SpawnStarterPatterns, which
        // runs after this.
        _fPositionOfTunel = 0;
        print("spawnujem starter platformy");
        //cela logika fungovania platformp sa zakladza na tom ze ziskam aktualnu pos platformy na ktorej som,
        //pricitam k tomu dlzku platfomry a zistim pziciu novej, na ktoru potom poslem novy pattern


        for (int i = 0; i < poolOfBakerStreetPlatforms.Count; i++)
        {
            // Freeing every platform first lets the getters below reuse pooled ones instead of
            // growing the pools.
            poolOfBakerStreetPlatforms[i].SetActive(false);
        }
        for (int i = 0; i < poolOfParkPlatforms.Count; i++)
        {
            poolOfParkPlatforms[i].SetActive(false);
        }
        for (int i = 0; i < poolOfTunelPlatforms.Count; i++)
        {
            poolOfTunelPlatforms[i].SetActive(false);
        }
        for (int i = 0; i < poolOfLongTunelPlatforms.Count; i++)
        {
            poolOfLongTunelPlatforms[i].SetActive(false);
        }

        if (poolOfTutorialPatterns.Count > 0)
        {
            for (int i = 0; i < poolOfTutorialPatterns.Count; i++)
            {
                poolOfTutorialPatterns[i].SetActive(false);
            }

        }

        // Pattern chaining restarts here, so the next chained pattern begins at 70 +
        // offsetForSpawningNextPattern.
        _fEndOfLastPattern = 70;

        starterPlatform.SetActive(true);
        starterPlatform.GetComponent<PlatformScript>().spawnCollider.SetActive(true);

        // Starts at 1 because slot 0 belongs to starterPlatform, whose position is not changed
        // here.
        for (int i = 1; i < countOfSpawnedPlatforms; i++)
        {
            // Even odds between BakerStreet and Park; the opening layout never contains a Tunel
            // platform.
            GameObject freePlatform = ((Random.value >= 0.5f) ? GetNexFreeBakerStreetPlatform() : GetNexFreeParkPlatform());
            freePlatform.transform.position = new Vector3(0, -7.61f, lengthOfPlatform * i);
            freePlatform.SetActive(true);
        }
    }

    /// <summary>
    /// Creates the starting instances of every pool and deactivates each one right after
    /// Instantiate, so nothing shows until a spawner places it. Starting sizes: 4 BakerStreet, 4
    /// Park, 2 Tunel, 2 LongTunel, 8 buses or trucks, 8 moving buses, 8 moving cars, 4 TruckNabeh,
    /// 4 cars, 3 ZatarasaJump, 3 ZatarasaSlide, 2 ZatarasaUplna, 5 trees, 10 police drones, 100
    /// coins, 15 special coins, 3 batteries, 30 shots, and one instance of each pattern prefab.
    /// </summary>
    private void GetPoolOfObjects()
    {
        //spawnovanie platforiem
        for (int i = 0; i < 4; i++)
        {
            poolOfBakerStreetPlatforms.Add(Instantiate(prefabOfBakerStreetPlatform));
            poolOfBakerStreetPlatforms[i].SetActive(false);
        }

        for (int i = 0; i < 4; i++)
        {
            poolOfParkPlatforms.Add(Instantiate(prefabOfParkPlatform));
            poolOfParkPlatforms[i].SetActive(false);
        }

        for (int i=0;i<2;i++)
        {
            poolOfTunelPlatforms.Add(Instantiate(prefabOfTunelPlatform));
            poolOfTunelPlatforms[i].SetActive(false);
        }

        for (int i = 0; i < 2; i++)
        {
            poolOfLongTunelPlatforms.Add(Instantiate(prefabOfLongTunelPlatform));
            poolOfLongTunelPlatforms[i].SetActive(false);
        }
        //spawnovanie prekazok
        for (int i = 0; i < 8; i++)
        {
            // The first flip picks bus or truck and the second picks prefab 0 or 1, so each of the
            // four prefabs has a 25% chance per instance.
            poolOfBuses.Add((Random.value > 0.5f)? 
            Instantiate((Random.value > 0.5f) ? prefabOfBus[0] :prefabOfBus[1]) :
            Instantiate((Random.value > 0.5f) ? prefabOfTruck[0] : prefabOfTruck[1]));
            poolOfBuses[i].SetActive(false);
        }

        //spawnovanie busom ktorymi sa da manevrovat
        for (int i = 0; i < 8; i++)
        {
            GameObject go = Instantiate((Random.value>0.5f)? prefabOfBusMoving[0] : prefabOfBusMoving[1]);
            poolOfMovingBuses.Add(go);
            // Both moving prefabs must carry BusMovingScript. GetNextFreeBusMovingObstacle and
            // GetNextFreeCarMovingObstacle set this reference in the same way on instances they
            // add later.
            go.GetComponent<BusMovingScript>().playerTransform = playerTransform;
            poolOfMovingBuses[i].SetActive(false);
        }

        for (int i=0;i<8;i++)
        {
            GameObject go = Instantiate((Random.value > 0.5f) ? prefabOfCarMoving[0] : prefabOfCarMoving[1]);
            poolOfMovingCars.Add(go);
            go.GetComponent<BusMovingScript>().playerTransform = playerTransform;
            poolOfMovingCars[i].SetActive(false);
        }
        for (int i = 0; i < 4; i++)
        {
            poolOfTruckNabeh.Add(Instantiate(prefabOfTruckNabeh));
            poolOfTruckNabeh[i].SetActive(false);
        }

        for (int i = 0; i < 4; i++)
        {
            poolOfCars.Add(Instantiate((Random.value > 0.5f) ? prefabOfCar[0] : prefabOfCar[1]));
            poolOfCars[i].SetActive(false);
        }
        for (int i = 0; i < 3; i++)
        {
            poolOfZatarasaJump.Add(InstantiateRandomZatarasaJump());
            poolOfZatarasaJump[i].SetActive(false);
        }
        for (int i = 0; i < 3; i++)
        {
            poolOfZatarasaSlide.Add(InstantiateRandomZatarasaSlide());
            poolOfZatarasaSlide[i].SetActive(false);
        }
        for (int i = 0; i < 2; i ++)
        {
            poolOfZatarasaUplna.Add(Instantiate(prefabOfObstacleWall));
            poolOfZatarasaUplna[i].SetActive(false);
        }
        for(int i=0;i<5;i++)
        {
            poolOfTree.Add(Instantiate(prefabOfObstacleTree));
            poolOfTree[i].SetActive(false);
        }
        for (int i=0;i<10;i++)
        {
            poolOfPoliceDrones.Add(Instantiate(prefabOfObstaclePoliceDrone));
            poolOfPoliceDrones[i].SetActive(false);
        }
        //realny spawn coinov an specialnych itemov
        for(int i=0;i<100;i++)
        {
            GameObject coin = Instantiate(coinPrefab);
            poolOfCoins.Add(coin);
            coin.SetActive(false);

        }
        for (int i = 0; i < 15; i++)
        {
            GameObject coin = Instantiate(coinSpecialPrefab);
            poolOfCoinsSpecial.Add(coin);
            coin.SetActive(false);
        }
        // magnet, multiplier and fly are single instances that replace whatever the inspector
        // held.
        fly = Instantiate(flyPrefab);
        fly.SetActive(false);
        multiplier = Instantiate(multiplierPrefab);
        multiplier.SetActive(false);
        magnet = Instantiate(magnetPrefab);
        magnet.SetActive(false);
        for (int i = 0; i < 3; i++)
        {
            GameObject battery = Instantiate(batteryPrefab);
            poolOfBattery.Add(battery);
            battery.SetActive(false);
        }
        for (int i = 0; i < 30; i++)
        {
            GameObject shot = Instantiate(shotPrefab);
            poolOfShots.Add(shot);
            shot.SetActive(false);
        }


        //spawnovanie patternov
        poolOfEasyPatterns = new GameObject[easyPatternsPrefabs.Length];
        // Each pattern pool keeps the same index as its prefab, one instance per prefab.
        poolOfMediumPatterns = new GameObject[mediumPatternsPrefab.Length];
        poolOfHardPatterns = new GameObject[hardPatternsPrefab.Length];
        poolOfShortPatterns = new GameObject[shortPatternsPrefab.Length];
        poolOfDestroyingPatterns = new GameObject[destroyingPatternsPrefab.Length];

        for (int i=0;i<poolOfEasyPatterns.Length;i++)
        {
            poolOfEasyPatterns[i] = Instantiate(easyPatternsPrefabs[i]);
            poolOfEasyPatterns[i].SetActive(false);
        }
        for(int i=0;i<poolOfMediumPatterns.Length;i++)
        {
            poolOfMediumPatterns[i] = Instantiate(mediumPatternsPrefab[i]);
            poolOfMediumPatterns[i].SetActive(false);
        }
        for(int i=0;i<poolOfHardPatterns.Length;i++)
        {
            poolOfHardPatterns[i] = Instantiate(hardPatternsPrefab[i]);
            poolOfHardPatterns[i].SetActive(false);
        }
        for(int i=0;i<poolOfShortPatterns.Length;i++)
        {
            poolOfShortPatterns[i] = Instantiate(shortPatternsPrefab[i]);
            poolOfShortPatterns[i].SetActive(false);
        }
        for(int i=0; i< poolOfDestroyingPatterns.Length; i++)
        {
            poolOfDestroyingPatterns[i] = Instantiate(destroyingPatternsPrefab[i]);
            poolOfDestroyingPatterns[i].SetActive(false);
        }
        // Coin-in-air patterns get the same one-instance-per-prefab pool, built after the others.
        poolOfCoinInAir = new GameObject[coinInAirPrefab.Length];
        for (int i = 0; i < poolOfCoinInAir.Length; i++)
        {
            poolOfCoinInAir[i] = Instantiate(coinInAirPrefab[i]);
            poolOfCoinInAir[i].SetActive(false);
        }
    }

    /// <summary>
    /// Deactivates every pooled pattern, including tutorial instances, and reopens Tunel spawning
    /// with a zero counter. It runs after SpawnStarterPlatforms both in Start and on restart.
    /// </summary>
    private void SpawnStarterPatterns()
    {
        print("spawnujem starter patterny");
        //deaktivovat vsetky enemy patterns
        for (int i = 0; i < poolOfEasyPatterns.Length; i++)
            poolOfEasyPatterns[i].SetActive(false);

        for (int i = 0; i < poolOfMediumPatterns.Length; i++)
            poolOfMediumPatterns[i].SetActive(false);

        for (int i = 0; i < poolOfHardPatterns.Length; i++)
            poolOfHardPatterns[i].SetActive(false);

        for (int i = 0; i < poolOfShortPatterns.Length; i++)
            poolOfShortPatterns[i].SetActive(false);

        for (int i = 0; i < poolOfCoinInAir.Length; i++)
            poolOfCoinInAir[i].SetActive(false);

        for (int i = 0; i < poolOfDestroyingPatterns.Length; i++)
            poolOfDestroyingPatterns[i].SetActive(false);

        for (int i = 0; i < poolOfTutorialPatterns.Count; i++)
            poolOfTutorialPatterns[i].SetActive(false);

        // Clearing these drops any Tunel pending from the previous run, so pattern placement stops
        // checking room before the old _fPositionOfTunel.
        _bCanSpawnTunel = true;
        _iCounterForNextTunelSpawn = 0;
    }

    //metoda ktora randomne vrati jeden z prefabov a vrati nove gameovbjeckty
    private GameObject InstantiateRandomZatarasaJump()
    {
        // Even odds between the jump prefab and the shared jump-or-slide prefab.
        if (Random.value >= 0.5f)
        {
            return Instantiate(prefabOfObstacleJump);
        }
        else
        {
            return Instantiate(prefabOfObstacleJumpOrSlide);
        }
    }

    private GameObject InstantiateRandomZatarasaSlide()
    {
        // Even odds between the slide prefab and the same shared jump-or-slide prefab used by the
        // jump pool.
        if (Random.value >= 0.5f)
        {
            return Instantiate(prefabOfObstacleSlide);
        }
        else
        {
            return Instantiate(prefabOfObstacleJumpOrSlide);
        }
    }

    /// <summary>
    /// Places the next platform countOfSpawnedPlatforms platform lengths ahead of
    /// positionOfCurrent. While DESTROY_ON is true, only BakerStreet is used. Otherwise a Tunel
    /// kind is chosen with 90% odds once Tunels are allowed, the current z is above 350 and more
    /// than 6 platforms have passed. Failing that, a fresh roll above 0.45 gives BakerStreet and
    /// anything else gives Park. Example: current z 400 with count 5 puts the platform at 400 +
    /// 361.92 = 761.92.
    /// </summary>
    public void SpawnNextPlatform(Vector3 positionOfCurrent,int multiplier,bool isInTunel)
    {
        // Counts every call, including those in DESTROY_ON mode, toward the more-than-6 Tunel
        // condition.
        _iCounterForNextTunelSpawn++;
        GameObject freePlatform;
        
        bool longtune = false;
        if(PlayerController.DESTROY_ON)
        {
            freePlatform = GetNexFreeBakerStreetPlatform();
        }
        else
        {
            print("chcem spawnut tunel " +_bCanSpawnTunel +" counter " + _iCounterForNextTunelSpawn);
            if (Random.value > 0.1f && _bCanSpawnTunel && positionOfCurrent.z > 350 && _iCounterForNextTunelSpawn > 6)
            {
                // Tunel and LongTunel are equally likely.
                if (Random.value > 0.5f)
                {
                    freePlatform = GetNexFreeTunelStreetPlatform();
                }
                else
                {
                    freePlatform = GetNexFreeLongTunelStreetPlatform();
                    longtune = true;
                }
                // A new Tunel resets the counter and blocks further Tunels until _bCanSpawnTunel
                // is turned true again.
                _iCounterForNextTunelSpawn = 0;
                _bCanSpawnTunel = false;
                // Same z as the platform placed below, which lets the pattern spawners measure the
                // room left before it.
                _fPositionOfTunel = positionOfCurrent.z + lengthOfPlatform * (countOfSpawnedPlatforms);
                print("spawnol som tunel  "+ _bCanSpawnTunel);
            }
            else if (Random.value > 0.45f)
            {
                freePlatform = GetNexFreeBakerStreetPlatform();
            }
            else
            {
                freePlatform = GetNexFreeParkPlatform();
            }
        }

        // Every platform shares the same x and y; only z varies.
        freePlatform.transform.position = new Vector3(0, -7.61f, positionOfCurrent.z + lengthOfPlatform * countOfSpawnedPlatforms);
        freePlatform.SetActive(true);

        // These changes come after placement, so they only shift later platforms: multiplier 2
        // moves the next one a slot closer, and a LongTunel moves the next one a slot further.
        if (multiplier == 2)
        {
            countOfSpawnedPlatforms--;
        }
        if(longtune)
        {
            countOfSpawnedPlatforms++;
        }

    }

    /// <summary>
    /// Picks a random coin-in-air pattern and places it offsetForSpawningNextPattern past pos;
    /// _fEndOfLastPattern is neither read nor changed.
    /// </summary>
    public void SpawnNextCoinsInAir(float pos)
    {
        GameObject pattern = poolOfCoinInAir[Random.Range(0, poolOfCoinInAir.Length)];
        pattern.transform.position = new Vector3(0, -7.7f, pos + offsetForSpawningNextPattern);
        pattern.SetActive(true);
    }

    /// <summary>
    /// Clears obstacles in listCurrentPatterns around pos. Objects whose x equals nextPosOnline go
    /// if they are anywhere ahead of pos.z - 10. Objects at other x go only if they are below pos.z
    /// + 30, unless they are moving follower buses, which go at any distance ahead. Example with
    /// pos.z 100: at nextPosOnline x, an object at z 500 is removed. At another x, one at z 125 is
    /// removed, while one at z 140 stays unless it is a follower bus.
    /// </summary>
    public void DespawnCloseObstacles(Vector3 pos,float nextPosOnline)
    {
        for(int i=0;i<listCurrentPatterns.Count;i++)
        {
            PatternObstacleController go = listCurrentPatterns[i];
            print(go.name);
            for(int j=0;j<go.instantiatedObjects.Length; j++)
            {
                if(go.instantiatedObjects[j] != null)
                {
                    // Exact float comparison, so an object's x must equal nextPosOnline exactly to
                    // count as being at that x.
                    if(go.instantiatedObjects[j].transform.position.x == nextPosOnline)
                    {
                        if(go.instantiatedObjects[j].transform.position.z > pos.z - 10)
                        {
                            go.instantiatedObjects[j].gameObject.SetActive(false);
                            // Null slots are skipped by the check above, so a removed object is
                            // not touched again on later calls.
                            go.instantiatedObjects[j] = null;

                        }
                        continue;
                    }
                    else
                    {
                        if (go.instantiatedObjects[j].transform.position.z > pos.z -10)
                        {
                            // Thanks to short-circuit ||, ObstacleScript is only read for objects
                            // at least 30 ahead; those objects must carry that component.
                            if ((go.instantiatedObjects[j].transform.position.z < pos.z +30) || (go.instantiatedObjects[j].GetComponent<ObstacleScript>().obstacleType == ObstacleType.BUS_MOVING_FOLLOWER_WITOUT_FRONT || go.instantiatedObjects[j].GetComponent<ObstacleScript>().obstacleType == ObstacleType.BUS_MOVING_FOLLOWER))
                            {
                                go.instantiatedObjects[j].gameObject.SetActive(false);
                                go.instantiatedObjects[j] = null;
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Only while DESTROY_ON is true, this destroys one police drone from currentDestroyingPattern.
    /// The drone must lie strictly between pos.z + minDistance and pos.z + maxDistance, must not
    /// already be destroyed, and must be the nearest along z. Example: pos.z 0, min 5, max 50 and
    /// drones at 3, 20 and 40 picks the one at 20. Each destroyed drone adds 1 to mission progress
    /// while SHOOT is the current mission.
    /// </summary>
    public void DespawnObjectClosestToYou(Vector3 pos,float  maxDistance, float minDistance)
    {
        if(PlayerController.DESTROY_ON)
        {
            List<GameObject> prep = new List<GameObject>();
            for(int j=0;j<currentDestroyingPattern.instantiatedObjects.Length;j++)
            {
                if (currentDestroyingPattern.instantiatedObjects[j] != null)
                {
                    if(currentDestroyingPattern.instantiatedObjects[j].transform.position.z> pos.z + minDistance)
                    {
                        if(currentDestroyingPattern.instantiatedObjects[j].transform.position.z < pos.z + maxDistance)
                        {
                            // Every object of the destroying pattern inside the range is expected
                            // to carry PoliceDroneObstacle.
                            if(currentDestroyingPattern.instantiatedObjects[j].gameObject.GetComponent<PoliceDroneObstacle>().isDestroyed == false)
                            prep.Add(currentDestroyingPattern.instantiatedObjects[j].gameObject);
                        }
                    }
                }
            }
            
            if(prep.Count>0)
            {
                //najdemnajblizsie
                GameObject go = null;
                // A linear scan for the smallest z distance; on a tie, the first candidate found
                // is kept.
                float minDistanceNearest = float.PositiveInfinity;
                foreach (GameObject g in prep)
                {
                    float dist = g.transform.position.z - pos.z;
                    if (dist < minDistanceNearest)
                    {
                        minDistanceNearest = dist;
                        go = g;
                    }
                }
                print("Mazem " + go.name);

                if (MissionsController.CURRENT_MISSION == MissionsController.SHOOT)
                {
                    MissionsController.CURRENT_PROGRESS += 1;
                }

                go.GetComponent<PoliceDroneObstacle>().DestroyDrone();
                go = null;
            }
        }
    }

    /// <summary>
    /// Spawns the next obstacle pattern. With changeEndLast, the chain restarts at pos and Tunel
    /// spawning reopens. While TUTORIAL_ON is true, the tutorial goes first, once. After that,
    /// DistanceRun sets the difficulty: below 1000 only easy, from 1000 easy or medium at even
    /// odds, and from 3000 easy, medium or hard at about a third each.
    /// </summary>
    public void SpawnNextPattern(float pos, bool changeEndLast,float playerPos)
    {
        if (changeEndLast)
        {
            _bCanSpawnTunel = true;
            _iCounterForNextTunelSpawn = 0;
            _fEndOfLastPattern = pos;
            print("new end of last " + _fEndOfLastPattern);
        }
        if(PlayerController.TUTORIAL_ON == true && wasSpawnedTutorial == false)
        {
            wasSpawnedTutorial = true;
            SpawnTutorialPattern(pos);
            return;
        }
        if (PlayerController.DistanceRun >= 3000)
        {
            // One roll split at 0.66 and 0.33 keeps the three outcomes exclusive: above 0.66 easy,
            // above 0.33 medium, the rest hard.
            float val = Random.value;
            if (val > 0.66f)
                SpawnNextEasyPattern(pos,playerPos);
            else if (val > 0.33f)
                SpawnNextMediumPattern(pos,playerPos);
            else
                SpawnNextHardPattern(pos,playerPos);
        }
        else if (PlayerController.DistanceRun >= 1000)
        {
            if (Random.value > 0.5f)
                SpawnNextEasyPattern(pos, playerPos);
            else
                SpawnNextMediumPattern(pos, playerPos);
        }
        else
        {
            SpawnNextEasyPattern(pos,playerPos);
        }
    }

    /// <summary>
    /// Places a random inactive easy pattern at pos and returns its controller. Its end z goes into
    /// _fNextEndOfLast instead of _fEndOfLastPattern, so the main chain stays unchanged until
    /// ChangeEndOfLastInTunel is called. At least one easy pattern must be inactive, because an
    /// empty candidate list makes the index lookup throw.
    /// </summary>
    public PatternObstacleController SpawnNextPatternForTunel(float pos)
    {
        List<int> inactivePatterns = new List<int>();
        for (int i = 0; i < poolOfEasyPatterns.Length; i++)
        {
            if (!poolOfEasyPatterns[i].activeSelf)
            {
                inactivePatterns.Add(i);
            }
        }
        GameObject pattern = poolOfEasyPatterns[inactivePatterns[Random.Range(0, inactivePatterns.Count)]];
        print("spawnol som " + pattern.name +" pre short tunel na pos  " + pos);
        pattern.transform.position = new Vector3(0, -7.7f, pos);
        _fNextEndOfLast = pattern.GetComponent<PatternObstacleController>().lengthOfPattern + pattern.transform.position.z;
        // Scale is set to 1 on every placement, as the other pattern spawners also do.
        pattern.transform.localScale = new Vector3(1, 1, 1);
        pattern.SetActive(true);
        return pattern.GetComponent<PatternObstacleController>();
    }

    /// <summary>
    /// Commits the end z stored by SpawnNextPatternForTunel only if it lies beyond the current
    /// chain end, so the chain never moves backward, and then reopens Tunel spawning. Example: with
    /// the end at 800, a stored 760 keeps 800, while a stored 900 moves it to 900. The Tunel
    /// counter is not reset here.
    /// </summary>
    public void ChangeEndOfLastInTunel()
    {

        
        print("menim end of last z "  + _fEndOfLastPattern + " na "+ _fNextEndOfLast+"iba ked je vacsi");
        if (_fNextEndOfLast > _fEndOfLastPattern)
        {
            _fEndOfLastPattern = _fNextEndOfLast;
        }

        _bCanSpawnTunel = true;
    }

    /// <summary>
    /// Creates a fresh tutorial pattern at pos instead of reusing one, and records it in
    /// poolOfTutorialPatterns so restarts deactivate it. The chain end then moves to pos plus its
    /// lengthOfPattern.
    /// </summary>
    public void SpawnTutorialPattern(float pos)
    {
        GameObject pattern = Instantiate(tutorialPatternPrefab);
        print("spawnol som " + pattern.name + " can spawn tunel " + _bCanSpawnTunel);

        poolOfTutorialPatterns.Add(pattern);

        //musim spawnut v arec aby to zacalo hrou
        pattern.transform.position = new Vector3(0, -7.7f, pos);

        pattern.transform.localScale = new Vector3(1, 1, 1);
        pattern.SetActive(true);
        _fEndOfLastPattern = pattern.GetComponent<PatternObstacleController>().lengthOfPattern + pattern.transform.position.z;
        print("menim end of last kolo spawnovania easy " + _fEndOfLastPattern);
    }

    /// <summary>
    /// Places a random destroying pattern at pos and makes it currentDestroyingPattern for
    /// DespawnObjectClosestToYou; _fEndOfLastPattern stays unchanged.
    /// </summary>
    public void SpawnNextDestroyingPattern(float pos)
    {
        GameObject pattern = poolOfDestroyingPatterns[Random.Range(0, poolOfDestroyingPatterns.Length)];
        print("spawnol som " + pattern.name + " can spawn tunel " + _bCanSpawnTunel);
        //musim spawnut v arec aby to zacalo hrou
        pattern.transform.position = new Vector3(0, -7.7f, pos);
        currentDestroyingPattern = pattern.GetComponent<PatternObstacleController>();
        pattern.transform.localScale = new Vector3(1, 1, 1);
        pattern.SetActive(true);
    }

    /// <summary>
    /// Chains a random inactive easy pattern after _fEndOfLastPattern. With no Tunel pending, it
    /// always goes at end + offset. With a Tunel ahead of the chain end, the free gap is tunnelZ -
    /// (end + offset). The pattern fits if that gap exceeds its length plus offset; a short pattern
    /// cut to gap - offset replaces it if the gap only exceeds 45; otherwise nothing spawns. With
    /// the Tunel at or behind the chain end, the pattern spawns only once playerPos is past the
    /// Tunel.
    /// </summary>
    public void SpawnNextEasyPattern(float pos,float playerPos)
    {
        List<int> inactivePatterns = new List<int>();
        for(int i=0;i< poolOfEasyPatterns.Length;i++)
        {
            if (!poolOfEasyPatterns[i].activeSelf)
            {
                inactivePatterns.Add(i);
            }
        }
        // At least one easy pattern must be inactive, or Random.Range(0, 0) returns 0 and indexing
        // the empty list throws.
        GameObject pattern = poolOfEasyPatterns[inactivePatterns[Random.Range(0, inactivePatterns.Count)]];
        print("spawnol som " + pattern.name + " can spawn tunel " + _bCanSpawnTunel + " position of tunel "  + _fPositionOfTunel);
        //musim spawnut v arec aby to zacalo hrou
        if(_bCanSpawnTunel == false)
        {
            if(_fPositionOfTunel> (_fEndOfLastPattern))
            {
                print("position of tunel "+_fPositionOfTunel +"    offse " +offsetForSpawningNextPattern  +"   end of last " +_fEndOfLastPattern + " length of pattern  "+ pattern.GetComponent<PatternObstacleController>().lengthOfPattern);
                // Example: Tunel at 500, end 300 and offset 20 give a gap of 180. A 100-long
                // pattern needs more than 120, so it goes at 320 and the end becomes 420. On the
                // next call the gap is 60, which fails 120 but passes 45, so a short pattern cut
                // to 40 is placed instead.
                if (_fPositionOfTunel - (_fEndOfLastPattern + offsetForSpawningNextPattern) > (pattern.GetComponent<PatternObstacleController>().lengthOfPattern + offsetForSpawningNextPattern))
                {
                    print("1");
                    pattern.transform.position = new Vector3(0, -7.7f, (_fEndOfLastPattern + offsetForSpawningNextPattern));
                }
                else if (_fPositionOfTunel - (_fEndOfLastPattern + offsetForSpawningNextPattern) > (45f))
                {
                    print("2");

                    SpawnNextShortPattern(pos, ((_fPositionOfTunel - (_fEndOfLastPattern + offsetForSpawningNextPattern) - offsetForSpawningNextPattern)));
                    return;
                }
                else
                {
                    print("3");
                    return;
                }
            }
            else
            {
                print("je spawnuty ale toto uz spawnujem za nim " + (_fEndOfLastPattern + offsetForSpawningNextPattern));
                // Patterns chained past the Tunel wait until the player has gone past it; until
                // then each call returns without spawning.
                if (playerPos>_fPositionOfTunel)
                {
                    print("som aj za tunelom");
                    pattern.transform.position = new Vector3(0, -7.7f, (_fEndOfLastPattern + offsetForSpawningNextPattern));
                }
                else
                {
                    print("a chuj z toho");
                    return;
                }
            }

           
        }
        else
        {
            print("tunel ne je spawnuty " + (_fEndOfLastPattern + offsetForSpawningNextPattern));
            pattern.transform.position = new Vector3(0, -7.7f, (_fEndOfLastPattern + offsetForSpawningNextPattern));
        }
        // Only the paths that placed this pattern reach here. The early returns either leave the
        // end unchanged or let SpawnNextShortPattern move it.
        _fEndOfLastPattern = pattern.GetComponent<PatternObstacleController>().lengthOfPattern + pattern.transform.position.z;
        print("menim end of last kolo spawnovania easy " + _fEndOfLastPattern);
        pattern.transform.localScale = new Vector3(1, 1, 1);
        pattern.SetActive(true);
    }

    /// <summary>
    /// Uses the same placement rules as SpawnNextEasyPattern over the medium pool, except that a
    /// short pattern is used only when the gap before the Tunel exceeds 50 instead of 45.
    /// </summary>
    public void SpawnNextMediumPattern(float pos,float playerPos)
    {
        List<int> inactivePatterns = new List<int>();
        for (int i = 0; i < poolOfMediumPatterns.Length; i++)
        {
            if (!poolOfMediumPatterns[i].activeSelf)
            {
                inactivePatterns.Add(i);
            }
        }
        // At least one medium pattern must be inactive, for the same reason as in the easy
        // spawner.
        GameObject pattern = poolOfMediumPatterns[inactivePatterns[Random.Range(0, inactivePatterns.Count)]];
        if (_bCanSpawnTunel == false)
        {
            if (_fPositionOfTunel > (_fEndOfLastPattern))
            {
                print("position of tunel " + _fPositionOfTunel + "    offse " + offsetForSpawningNextPattern + "   end of last " + _fEndOfLastPattern + " length of pattern  " + pattern.GetComponent<PatternObstacleController>().lengthOfPattern);
                if (_fPositionOfTunel - (_fEndOfLastPattern + offsetForSpawningNextPattern) > (pattern.GetComponent<PatternObstacleController>().lengthOfPattern + offsetForSpawningNextPattern))
                {
                    print("1");
                    pattern.transform.position = new Vector3(0, -7.7f, (_fEndOfLastPattern + offsetForSpawningNextPattern));
                }
                else if (_fPositionOfTunel - (_fEndOfLastPattern + offsetForSpawningNextPattern) > (50f))
                {
                    print("2");

                    SpawnNextShortPattern(pos, ((_fPositionOfTunel - (_fEndOfLastPattern + offsetForSpawningNextPattern) - offsetForSpawningNextPattern)));
                    return;
                }
                else
                {
                    print("3");
                    return;
                }
            }
            else
            {
                print("je spawnuty ale toto uz spawnujem za nim " + (_fEndOfLastPattern + offsetForSpawningNextPattern));
                if (playerPos > _fPositionOfTunel)
                {
                    print("som aj za tunelom");
                    pattern.transform.position = new Vector3(0, -7.7f, (_fEndOfLastPattern + offsetForSpawningNextPattern));
                }
                else
                {
                    print("a chuj z toho");
                    return;
                }
            }

            

        }
        else
        {
            print("tuna?? " + (_fEndOfLastPattern + offsetForSpawningNextPattern));
            pattern.transform.position = new Vector3(0, -7.7f, (_fEndOfLastPattern + offsetForSpawningNextPattern));
        }
        _fEndOfLastPattern = pattern.GetComponent<PatternObstacleController>().lengthOfPattern + pattern.transform.position.z;
        print("menim end of last kolo spawnovania medium " + _fEndOfLastPattern);
        pattern.transform.localScale = new Vector3(1, 1, 1);
        pattern.SetActive(true);
    }

    /// <summary>
    /// Uses the same placement rules as SpawnNextMediumPattern over the hard pool, including the 50
    /// threshold for falling back to a short pattern.
    /// </summary>
    public void SpawnNextHardPattern(float pos,float playerPos)
    {
        List<int> inactivePatterns = new List<int>();
        for (int i = 0; i < poolOfHardPatterns.Length; i++)
        {
            if (!poolOfHardPatterns[i].activeSelf)
            {
                inactivePatterns.Add(i);
            }
        }
        GameObject pattern = poolOfHardPatterns[inactivePatterns[Random.Range(0, inactivePatterns.Count)]];

        if (_bCanSpawnTunel == false)
        {
            if (_fPositionOfTunel > (_fEndOfLastPattern))
            {
                print("position of tunel " + _fPositionOfTunel + "    offse " + offsetForSpawningNextPattern + "   end of last " + _fEndOfLastPattern + " length of pattern  " + pattern.GetComponent<PatternObstacleController>().lengthOfPattern);
                if (_fPositionOfTunel - (_fEndOfLastPattern + offsetForSpawningNextPattern) > (pattern.GetComponent<PatternObstacleController>().lengthOfPattern + offsetForSpawningNextPattern))
                {
                    print("1");
                    pattern.transform.position = new Vector3(0, -7.7f, (_fEndOfLastPattern + offsetForSpawningNextPattern));
                }
                else if (_fPositionOfTunel - (_fEndOfLastPattern + offsetForSpawningNextPattern) > (50f))
                {
                    print("2");

                    SpawnNextShortPattern(pos, ((_fPositionOfTunel - (_fEndOfLastPattern + offsetForSpawningNextPattern) - offsetForSpawningNextPattern)));
                    return;
                }
                else
                {
                    print("3");
                    return;
                }
            }
            else
            {
                print("je spawnuty ale toto uz spawnujem za nim " + (_fEndOfLastPattern + offsetForSpawningNextPattern));
                if (playerPos > _fPositionOfTunel)
                {
                    print("som aj za tunelom");
                    pattern.transform.position = new Vector3(0, -7.7f, (_fEndOfLastPattern + offsetForSpawningNextPattern));
                }
                else
                {
                    print("a chuj z toho");
                    return;
                }
            }
        }
        else
        {
            print("tuna?? " + (_fEndOfLastPattern + offsetForSpawningNextPattern));
            pattern.transform.position = new Vector3(0, -7.7f, (_fEndOfLastPattern + offsetForSpawningNextPattern));
        }
        _fEndOfLastPattern = pattern.GetComponent<PatternObstacleController>().lengthOfPattern + pattern.transform.position.z;
        print("menim end of last kolo spawnovania hard " + _fEndOfLastPattern);
        pattern.transform.localScale = new Vector3(1, 1, 1);
        pattern.SetActive(true);
    }

    /// <summary>
    /// Places a random inactive short pattern at end + offset and advances the chain by its full
    /// lengthOfPattern. Child obstacles whose local z exceeds length are deactivated first, so only
    /// those that fit within length remain active. Example with length 40: a child at local z 35
    /// stays and one at 55 is turned off.
    /// </summary>
    public void SpawnNextShortPattern(float pos,float length)
    {
        List<int> inactivePatterns = new List<int>();
        for (int i = 0; i < poolOfShortPatterns.Length; i++)
        {
            if (!poolOfShortPatterns[i].activeSelf)
            {
                inactivePatterns.Add(i);
            }
        }
        GameObject pattern = poolOfShortPatterns[inactivePatterns[Random.Range(0, inactivePatterns.Count)]];
        print("Spawn short  " + pattern.name);
        //musim spawnut v arec aby to zacalo hrou
        foreach(ObstacleScript dest in pattern.GetComponentsInChildren<ObstacleScript>(true))
        {
            // GetComponentsInChildren(true) also returns inactive children and the pattern root's
            // own ObstacleScript, so all of them are checked.
            if(dest.transform.localPosition.z > length)
            {
                dest.gameObject.SetActive(false);
            }
        }
        // Placement uses the chain end, just as the caller's own pattern would have.
        pattern.transform.position = new Vector3(0, -7.7f, (_fEndOfLastPattern + offsetForSpawningNextPattern));
        _fEndOfLastPattern = pattern.GetComponent<PatternObstacleController>().lengthOfPattern + pattern.transform.position.z;
        pattern.transform.localScale = new Vector3(1, 1, 1);
        pattern.SetActive(true);
    }

    //metody na ziskavanie voncej platformy a enemies
    //=====================================================================
    //platformy
    //asi najkomplikovanejsia mozno
    public GameObject GetNexFreeBakerStreetPlatform()
    {
        // Returns the first inactive instance; when all are active, a new one is instantiated and
        // appended, so the pool only grows. The platform and obstacle getters below follow the
        // same first-free-or-grow rule.
        for (int i = 0; i < poolOfBakerStreetPlatforms.Count; i++)
        {
            //skontroluje aktivny flag ci je vypnuty
            if (!poolOfBakerStreetPlatforms[i].activeSelf)
            {
                return poolOfBakerStreetPlatforms[i];
            }
        }
        //ak sa nenajde zaspawnuje sa novy  
        GameObject gameObj = Instantiate(prefabOfBakerStreetPlatform);
        poolOfBakerStreetPlatforms.Add(gameObj);
        return gameObj;
    }

    /// <summary>
    /// First-free-or-grow over the Park pool, as for BakerStreet.
    /// </summary>
    public GameObject GetNexFreeParkPlatform()
    {
        for (int i = 0; i < poolOfParkPlatforms.Count; i++)
        {
            //skontroluje aktivny flag ci je vypnuty
            if (!poolOfParkPlatforms[i].activeSelf)
            {
                return poolOfParkPlatforms[i];
            }
        }
        //ak sa nenajde zaspawnuje sa novy urcity typ objektu
        GameObject gameObj = Instantiate(prefabOfParkPlatform);
        poolOfParkPlatforms.Add(gameObj);
        return gameObj;
    }

    /// <summary>
    /// First-free-or-grow over the Tunel pool; SpawnNextPlatform calls it only when choosing a
    /// Tunel.
    /// </summary>
    public GameObject GetNexFreeTunelStreetPlatform()
    {
        print("jak sa toto do matky pici zavolalo?");
        for(int i=0;i<poolOfTunelPlatforms.Count; i++)
        {
            if(!poolOfTunelPlatforms[i].activeSelf)
            {
                return poolOfTunelPlatforms[i];
            }
        }

        GameObject gameObj = Instantiate(prefabOfTunelPlatform);
        poolOfTunelPlatforms.Add(gameObj);
        return gameObj;

    }

    /// <summary>
    /// First-free-or-grow over the LongTunel pool; after using it, SpawnNextPlatform increases
    /// countOfSpawnedPlatforms.
    /// </summary>
    public GameObject GetNexFreeLongTunelStreetPlatform()
    {
        for (int i = 0; i < poolOfLongTunelPlatforms.Count; i++)
        {
            if (!poolOfLongTunelPlatforms[i].activeSelf)
            {
                return poolOfLongTunelPlatforms[i];
            }
        }

        GameObject gameObj = Instantiate(prefabOfLongTunelPlatform);
        poolOfLongTunelPlatforms.Add(gameObj);
        return gameObj;
    }

    //busov
    public GameObject GetNextFreeBusObstacle()
    {
        for (int i=0;i< poolOfBuses.Count;i++)
        {
            if (!poolOfBuses[i].activeSelf)
            {
                return poolOfBuses[i];
            }
        }

        // Growth keeps the same 25% split among the two bus and two truck prefabs used in Awake.
        GameObject gameObj = (Random.value > 0.5f) ? Instantiate((Random.value > 0.5f) ? prefabOfBus[0] : prefabOfBus[1]) : 
            Instantiate((Random.value > 0.5f) ? prefabOfTruck[0] : prefabOfTruck[1]) ;
        poolOfBuses.Add(gameObj);
        return gameObj;
    }

    /// <summary>
    /// New moving buses get playerTransform, just like those made in Awake.
    /// </summary>
    public GameObject GetNextFreeBusMovingObstacle()
    {
        for (int i = 0; i < poolOfMovingBuses.Count; i++)
        {
            if (!poolOfMovingBuses[i].activeSelf)
            {
                return poolOfMovingBuses[i];
            }
        }

        GameObject gameObj = Instantiate((Random.value > 0.5f) ? prefabOfBusMoving[0] : prefabOfBusMoving[1]);
        gameObj.GetComponent<BusMovingScript>().playerTransform = playerTransform;
        poolOfMovingBuses.Add(gameObj);
        return gameObj;
    }


    /// <summary>
    /// New moving cars get playerTransform, just like those made in Awake.
    /// </summary>
    public GameObject GetNextFreeCarMovingObstacle()
    {
        for (int i = 0; i < poolOfMovingCars.Count; i++)
        {
            if (!poolOfMovingCars[i].activeSelf)
            {
                return poolOfMovingCars[i];
            }
        }

        GameObject gameObj = Instantiate((Random.value > 0.5f) ? prefabOfCarMoving[0] : prefabOfCarMoving[1]);
        gameObj.GetComponent<BusMovingScript>().playerTransform = playerTransform;
        poolOfMovingCars.Add(gameObj);
        return gameObj;
    }

    /// <summary>
    /// New cars pick prefab 0 or 1 with even odds.
    /// </summary>
    public GameObject GetNextFreeCar()
    {
        for (int i=0;i<poolOfCars.Count;i++)
        {
            if (!poolOfCars[i].activeSelf)
            {
                return poolOfCars[i];
            }
        }

        GameObject gameObj = Instantiate((Random.value > 0.5f)? prefabOfCar[0] : prefabOfCar[1]);
        poolOfCars.Add(gameObj);
        return gameObj;
    }

    /// <summary>
    /// First-free-or-grow over the TruckNabeh pool, using the single TruckNabeh prefab.
    /// </summary>
    public GameObject GetNextFreeTruckNabeh()
    {
        for (int i = 0; i < poolOfTruckNabeh.Count; i++)
        {
            if (!poolOfTruckNabeh[i].activeSelf)
            {
                return poolOfTruckNabeh[i];
            }
        }

        GameObject gameObj = Instantiate(prefabOfTruckNabeh);
        poolOfTruckNabeh.Add(gameObj);
        return gameObj;
    }
    /// <summary>
    /// Tries one random index first so reuse spreads over the pool, which mixes its jump and
    /// jump-or-slide instances. Then it scans for any inactive instance, and only after that grows.
    /// The pool must not be empty, because the random probe indexes it; Awake puts 3 in.
    /// </summary>
    public GameObject GetNextFreeZatarasaJump()
    {
        int index = Random.Range(0, poolOfZatarasaJump.Count);
        if(!poolOfZatarasaJump[index].gameObject.activeSelf)
        {
            return poolOfZatarasaJump[index];
        }

        for (int i = 0; i < poolOfZatarasaJump.Count; i++)
        {
            if (!poolOfZatarasaJump[i].activeSelf)
            {
                return poolOfZatarasaJump[i];
            }
        }

        GameObject gameObj = InstantiateRandomZatarasaJump();
        poolOfZatarasaJump.Add(gameObj);
        return gameObj;
    }

    /// <summary>
    /// Same random-probe, scan, then grow order as the ZatarasaJump getter, over the slide pool.
    /// </summary>
    public GameObject GetNextFreeZatarasaSlide()
    {
        int index = Random.Range(0,poolOfZatarasaSlide.Count);
        if(!poolOfZatarasaSlide[index].gameObject.activeSelf)
        {
            return poolOfZatarasaSlide[index];
        }

        for (int i = 0; i < poolOfZatarasaSlide.Count; i++)
        {
            if (!poolOfZatarasaSlide[i].activeSelf)
            {
                return poolOfZatarasaSlide[i];
            }
        }

        GameObject gameObj = InstantiateRandomZatarasaSlide();
        poolOfZatarasaSlide.Add(gameObj);
        return gameObj;
    }

    /// <summary>
    /// First-free-or-grow over the ZatarasaUplna pool, using the wall prefab.
    /// </summary>
    public GameObject GetNextFreeZatarasaUplna()
    {
        for (int i = 0; i < poolOfZatarasaUplna.Count; i++)
        {
            if (!poolOfZatarasaUplna[i].activeSelf)
            {
                return poolOfZatarasaUplna[i];
            }
        }

        GameObject gameObj = Instantiate(prefabOfObstacleWall);
        poolOfZatarasaUplna.Add(gameObj);
        return gameObj;
    }

    /// <summary>
    /// First-free-or-grow over the police drone pool, which starts with 10 instances.
    /// </summary>
    public GameObject GetNextFreePoliceDrone()
    {
        for (int i = 0; i < poolOfPoliceDrones.Count; i++)
        {
            if (!poolOfPoliceDrones[i].activeSelf)
            {
                return poolOfPoliceDrones[i];
            }
        }

        GameObject gameObj = Instantiate(prefabOfObstaclePoliceDrone);
        poolOfPoliceDrones.Add(gameObj);
        return gameObj;
    }
    /// <summary>
    /// First-free-or-grow over the tree pool, which starts with 5 instances.
    /// </summary>
    public GameObject GetNextFreeTree()
    {
        for (int i=0;i<poolOfTree.Count;i++)
        {
            if(!poolOfTree[i].activeSelf)
            {
                return poolOfTree[i];
            }
        }

        GameObject gameObj = Instantiate(prefabOfObstacleTree);
        poolOfTree.Add(gameObj);
        return gameObj;
    }

    /// <summary>
    /// poolOfColumns starts empty, so the first call always instantiates a new column.
    /// </summary>
    public GameObject GetNextFreeColumn()
    {
        for (int i = 0; i < poolOfColumns.Count; i++)
        {
            if (!poolOfColumns[i].activeSelf)
            {
                return poolOfColumns[i];
            }
        }

        GameObject gameObj = Instantiate(prefabOfObstacleColumn);
        poolOfColumns.Add(gameObj);
        return gameObj;
    }
    //ziskavanie coinov
    public GameObject GetNextFreeCoin()
    {
        // Hands out coins round robin, wrapping the cursor to 0 once it passes the end. A free
        // coin at the cursor is returned and the cursor advances. If that coin is still active, a
        // new coin is created and appended without moving the cursor, and no scan is made.
        // Example: with 100 coins, a cursor of 100 wraps to 0; if coin 0 is free it is returned
        // and the cursor becomes 1.
        if(nextCoinIndex >= poolOfCoins.Count)
        {
            nextCoinIndex = 0;
        }
        if (!poolOfCoins[nextCoinIndex].activeSelf)
        {
           // Reassigned on every hand-out, so reused coins follow the current droneTransform.
           poolOfCoins[nextCoinIndex].GetComponent<AbilityScript>().droneTransform = droneTransform;

            return poolOfCoins[nextCoinIndex++];
        }

        // New coins get droneTransform at creation, like reused ones.
        GameObject gameObj = Instantiate(coinPrefab);
        gameObj.GetComponent<AbilityScript>().droneTransform = droneTransform;
        poolOfCoins.Add(gameObj);
        return gameObj;
    }

    /// <summary>
    /// First-free-or-grow over special coins; a newly created one is deactivated before it is
    /// returned, like the pooled ones.
    /// </summary>
    public GameObject GetNextCoinSpecial()
    {
        for (int i = 0; i < poolOfCoinsSpecial.Count; i++)
        {
            if (!poolOfCoinsSpecial[i].activeSelf)
            {
                return poolOfCoinsSpecial[i];
            }
        }
        GameObject gameObj = Instantiate(coinSpecialPrefab);
        gameObj.SetActive(false);
        poolOfCoinsSpecial.Add(gameObj);
        return gameObj;
    }

    /// <summary>
    /// First-free-or-grow over shots; a newly created shot is deactivated before it is returned.
    /// </summary>
    public GameObject GetNextShot()
    {
        for (int i = 0; i < poolOfShots.Count; i++)
        {
            if (!poolOfShots[i].activeSelf)
            {
                return poolOfShots[i];
            }
        }
        GameObject gameObj = Instantiate(shotPrefab);
        gameObj.SetActive(false);
        poolOfShots.Add(gameObj);
        return gameObj;
    }

    /// <summary>
    /// True while magnet or multiplier is active; fly and batteries are not checked.
    /// </summary>
    public bool IsSpawnedAbility()
    {
        //kontrolujem ci sa uz nahodou nenaspawnovala nejaka abilita okrem fly a  battery
        if (magnet.activeSelf == true || multiplier.activeSelf == true)
        {
            return true;
        }
        return false;
    }

    //==========================================================================================
    //ziskavanie abilit-abilit-pickup.    //vraciaju hered objekt 
    public GameObject GetNextAbility()
    {
        // Even thirds between magnet, multiplier and fly. The chosen one comes back null when it
        // is already active, and no other ability is tried instead, so callers must handle null.
        float val = Random.value;
        if (val > 0.66f)
        {
            return GetMagnet();
        }
        else if(val >0.33f)
        {
            return GetMultiplier();
        }
        else
        {
            return GetFly();
        }
    }
    //ziskavanie jednotlivych abilit - abilit-pickup
    private GameObject GetMagnet()
    {
        // The single magnet instance is returned only while it is inactive; GetMultiplier and
        // GetFly below work the same way.
        if (magnet.activeSelf == false)
        {
           return magnet;
        }
        return null;
    }
    private GameObject GetMultiplier()
    {
        if(multiplier.activeSelf == false)
        {
            return multiplier;
        }
        return null;
    }
    /// <summary>
    /// Same round-robin rule as GetNextFreeCoin over the battery pool, with its own cursor; when
    /// the battery at the cursor is active, a new one is appended.
    /// </summary>
    public GameObject GetNextFreeBattery()
    {
        if (nextBatteryIndex >= poolOfBattery.Count)
        {
            nextBatteryIndex = 0;
        }
        if (!poolOfBattery[nextBatteryIndex].activeSelf)
        {
            poolOfBattery[nextBatteryIndex].GetComponent<AbilityScript>().droneTransform = droneTransform;

            return poolOfBattery[nextBatteryIndex++];
        }

        GameObject gameObj = Instantiate(batteryPrefab);
        gameObj.GetComponent<AbilityScript>().droneTransform = droneTransform;
        poolOfBattery.Add(gameObj);
        return gameObj;
    }
    private GameObject GetFly()
    {
        if (fly.activeSelf == false)
        {
            return fly;
        }
        return null;
    }
}
