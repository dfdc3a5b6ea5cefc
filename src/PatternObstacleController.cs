/*
 * Fills a road pattern with pooled coins and obstacles each time it is re-enabled. Awake takes the
 * leading children as obstacle slots. OnEnable picks a random left-right mirror and starts the
 * SpawnObjects coroutine, which spreads its work over several frames. OnDisable hides everything
 * that was placed and resets the pattern's state. Each spawned object is parented to the pattern
 * and set at its slot's position, with x multiplied by the mirror sign. While enabled, an active
 * pattern is registered in SpawningController.listCurrentPatterns.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PatternObstacleController : MonoBehaviour
{
    public bool containsOnlyCoins;
    public bool tutorialPattern;
    /// <summary>
    /// Holds the spawned object for each slot, index-matched with positionsOfObstacles. An entry is
    /// null where a slot was skipped, and every entry is null after OnDisable.
    /// </summary>
    public GameObject[] instantiatedObjects;
    public int numberOfParts; //div 6.5
    public float lengthOfPattern; //lengthOfPart * numberOfParts
    public CoinRouteScript[] coinsRoutes;

    private Transform[] positionsOfObstacles;
    public const float LENGTH_OF_PART = 6.5f;
    public bool hideAllOnLane;

    public List<GameObject> listOfAttachedCoins;

    /// <summary>
    /// Allows at most one battery per activation; OnEnable sets it back to true.
    /// </summary>
    private bool _bCanSpawnAbility=true;
    /// <summary>
    /// Stays false until the first OnEnable has run, so that first enable spawns nothing unless
    /// tutorialPattern is set.
    /// </summary>
    private bool _bCanSpawnObstacles;
    /// <summary>
    /// Spin angle for the next coin. It rises by 20 per coin so neighbouring coins start out of
    /// phase.
    /// </summary>
    private float _fCurrentRotation;
    /// <summary>
    /// Either 1 or -1; every spawned x position is multiplied by it to mirror the pattern.
    /// </summary>
    private int _iMirror=1;
    /// <summary>
    /// The most recent moving leader; follower slots attach to it.
    /// </summary>
    private BusMovingScript _leadingBus;

    #region Monobehaviour

    void Awake()
    {
        if (!containsOnlyCoins)
        {
            // For example, numberOfParts 4 gives 4 * 6.5 = 26.
            lengthOfPattern = LENGTH_OF_PART * numberOfParts;
            // Slots are the first children in order. The last 3 children are left out when there
            // is one coin route, and the last 4 otherwise. For example, 10 children and 2 routes
            // give 6 slots, children 0 to 5.
            positionsOfObstacles = new Transform[
                transform.childCount - (coinsRoutes.Length == 1 ? 3 : 4)];
            instantiatedObjects = new GameObject[positionsOfObstacles.Length];
            for (int i = 0; i < positionsOfObstacles.Length; i++)
            {
                positionsOfObstacles[i] = transform.GetChild(i).transform;
            }
        }
    }

    private IEnumerator SpawnObjects()
    {
        // Nothing is placed on the enabling frame itself; the first objects appear one frame
        // later.
        yield return null;

        if (containsOnlyCoins)
        {
            // Coin-only patterns place every route, one route per frame.
            for (int i = 0; i < coinsRoutes.Length; i++)
            {
                CoinRouteScript coinRoute = coinsRoutes[i].GetComponent<CoinRouteScript>();
                for (int j = 0; j < coinRoute.coinTransforms.Length; j++)
                {
                    GameObject coin = SpawningController.Instance.GetNextFreeCoin();
                    var pos = coinRoute.coinTransforms[j].position;
                    coin.transform.position = new Vector3(pos.x * _iMirror, pos.y, pos.z);
                    coin.transform.GetChild(0).localRotation = Quaternion.Euler(new Vector3(0, _fCurrentRotation, 0));
                    _fCurrentRotation += 20;
                    coin.transform.parent = this.transform;
                    coin.SetActive(true);
                    listOfAttachedCoins.Add(coin);
                }

                yield return null;
            }
        }
        else
        {
            // A pattern with one route always uses route 0. With more routes, route 0 and route 1
            // each have a half chance, and only these first two routes are ever used.
            if (UnityEngine.Random.value >= .5f || coinsRoutes.Length == 1)
            {
                // Tutorial patterns that draw route 0 get no coins from it.
                if (!tutorialPattern)
                {
                    for (int j = 0; j < coinsRoutes[0].coinTransforms.Length; j++)
                    {
                        GameObject coin;
                        // While no ability is ready and no battery has been placed in this
                        // activation, each coin has a 5% chance of being a battery instead.
                        if (!PlayerController.ABILITY_READY && _bCanSpawnAbility && UnityEngine.Random.value>0.95f)
                        {
                            _bCanSpawnAbility = false;
                            coin = SpawningController.Instance.GetNextFreeBattery();
                        }
                        else
                        {
                            coin = SpawningController.Instance.GetNextFreeCoin();
                            
                        }


                         // Only a non-null object from the pool is placed and tracked.
                         if (coin != null)
                         {
                             var pos = coinsRoutes[0].coinTransforms[j].position;
                             // The route point's world x is mirrored; for example, x = 2 with
                             // mirror -1 lands at -2.
                             coin.transform.position = new Vector3(pos.x * _iMirror, pos.y, pos.z);
                             coin.transform.GetChild(0).localRotation =
                                 Quaternion.Euler(new Vector3(0, _fCurrentRotation, 0));
                             _fCurrentRotation += 20;
                             // Parenting makes the coin move with the pattern, and
                             // listOfAttachedCoins lets OnDisable hide it later.
                             coin.transform.parent = this.transform;
                             coin.SetActive(true);
                             listOfAttachedCoins.Add(coin);
                         }
                    }
                }
            }
            else
            {
                for (int j = 0; j < coinsRoutes[1].coinTransforms.Length; j++)
                {
                    GameObject coin;
                    if (!PlayerController.ABILITY_READY && _bCanSpawnAbility && UnityEngine.Random.value>0.95f)
                    {
                        _bCanSpawnAbility = false;
                        coin = SpawningController.Instance.GetNextFreeBattery();
                    }
                    else
                    {
                        coin = SpawningController.Instance.GetNextFreeCoin();
                    }
                    if (coin != null)
                    {
                        var pos = coinsRoutes[1].coinTransforms[j].position;
                        coin.transform.position = new Vector3(pos.x * _iMirror, pos.y, pos.z);
                        coin.transform.GetChild(0).localRotation = Quaternion.Euler(new Vector3(0, _fCurrentRotation, 0));
                        _fCurrentRotation += 20;
                        coin.transform.parent = this.transform;
                        coin.SetActive(true);
                        listOfAttachedCoins.Add(coin);
                    }
                }
            }

            yield return null;
            // Obstacles appear one per frame, in slot order.
            for (int i = 0; i < positionsOfObstacles.Length; i++)
            {
                yield return null;

                //spawn obstacles
                if (!positionsOfObstacles[i].gameObject.activeSelf)
                    continue;

                // Inactive slots are skipped and keep a null entry. The slot's ObstacleScript
                // decides which pooled object is taken.
                switch (positionsOfObstacles[i].GetComponent<ObstacleScript>().obstacleType)
                {
                    case ObstacleType.BUS:
                    {
                        instantiatedObjects[i] = SpawningController.Instance.GetNextFreeBusObstacle();
                        break;
                    }
                    case ObstacleType.BUS_MOVING:
                    {
                        instantiatedObjects[i] = SpawningController.Instance.GetNextFreeBusMovingObstacle();
                        // This bus becomes the leader for follower slots that come after it in
                        // slot order.
                        _leadingBus = instantiatedObjects[i].GetComponent<BusMovingScript>();
                        // The engine sound follows the sound mute setting.
                        _leadingBus.busSound.enabled = !AudioController.Instance.soundsSource.mute;
                        _leadingBus.isActivated = true;
                        // Coins are added to the bus only when the pattern holds fewer than 10
                        // coins so far, or has a single route.
                        if (listOfAttachedCoins.Count < 10 || coinsRoutes.Length == 1)
                        {
                            _leadingBus.SpawnCoins();
                        }

                        break;
                    }
                    case ObstacleType.CAR:
                    {
                        instantiatedObjects[i] = SpawningController.Instance.GetNextFreeCar();
                        break;
                    }
                    case ObstacleType.CAR_MOVING:
                    {
                        instantiatedObjects[i] = SpawningController.Instance.GetNextFreeCarMovingObstacle();
                        // Same leader setup as BUS_MOVING, but no coins are added to moving cars.
                        _leadingBus = instantiatedObjects[i].GetComponent<BusMovingScript>();
                        _leadingBus.busSound.enabled = !AudioController.Instance.soundsSource.mute;
                        print(_leadingBus.gameObject.name);
                        _leadingBus.isActivated = true;
                        break;
                    }
                    case ObstacleType.NABEH:
                    {
                        instantiatedObjects[i] = SpawningController.Instance.GetNextFreeTruckNabeh();
                        break;
                    }
                    case ObstacleType.ZATARASA_JUMP:
                    {
                        // A 90% chance of the ZatarasaJump object, otherwise a plain car.
                        instantiatedObjects[i] = (UnityEngine.Random.value < .9f
                            ? SpawningController.Instance.GetNextFreeZatarasaJump()
                            : SpawningController.Instance.GetNextFreeCar());
                        break;
                    }

                    case ObstacleType.ZATARASA_SLIDE:
                    {
                        instantiatedObjects[i] = SpawningController.Instance.GetNextFreeZatarasaSlide();
                        break;
                    }
                    case ObstacleType.ZATARASA_UPLNA:
                    {
                        instantiatedObjects[i] = SpawningController.Instance.GetNextFreeZatarasaUplna();
                        break;
                    }
                    case ObstacleType.CAR_OR_BUS_MOVING:
                    {
                        // An 80% chance of a moving bus and a 20% chance of a moving car; either
                        // one becomes the leader.
                        if (UnityEngine.Random.value >= .2f)
                        {
                            instantiatedObjects[i] = SpawningController.Instance.GetNextFreeBusMovingObstacle();
                            if (listOfAttachedCoins.Count < 10 || coinsRoutes.Length == 1)
                            {
                                instantiatedObjects[i].GetComponent<BusMovingScript>().SpawnCoins();
                            }
                        }
                        else
                        {
                            instantiatedObjects[i] = SpawningController.Instance.GetNextFreeCarMovingObstacle();
                        }

                        instantiatedObjects[i].GetComponent<BusMovingScript>().busSound.enabled =
                            !AudioController.Instance.soundsSource.mute;
                        _leadingBus = instantiatedObjects[i].GetComponent<BusMovingScript>();
                        _leadingBus.isActivated = true;
                        break;
                    }
                    case ObstacleType.BUS_MOVING_FOLLOWER:
                    {
                        instantiatedObjects[i] = SpawningController.Instance.GetNextFreeBusMovingObstacle();
                        // A follower hands its object's first child to the leader's
                        // transformsOfMovingObjects, so a leader slot must come earlier in slot
                        // order. Until then, _leadingBus is null.
                        _leadingBus.transformsOfMovingObjects.Add(instantiatedObjects[i].transform.GetChild(0));
                        if (listOfAttachedCoins.Count < 10 || coinsRoutes.Length == 1)
                        {
                            instantiatedObjects[i].GetComponent<BusMovingScript>().SpawnCoins();
                        }

                        instantiatedObjects[i].GetComponent<BusMovingScript>().busSound.enabled =
                            !AudioController.Instance.soundsSource.mute;
                        break;
                    }
                    case ObstacleType.TREE:
                    {
                        instantiatedObjects[i] = SpawningController.Instance.GetNextFreeTree();
                        break;
                    }
                    case ObstacleType.POLICE_DRONE:
                    {
                        instantiatedObjects[i] = SpawningController.Instance.GetNextFreePoliceDrone();
                        break;
                    }
                    case ObstacleType.COLUMN:
                    {
                        instantiatedObjects[i] = SpawningController.Instance.GetNextFreeColumn();
                        break;
                    }
                    case ObstacleType.BUS_WITHOUT_FRONT:
                    {
                        instantiatedObjects[i] = SpawningController.Instance.GetNextFreeBusObstacle();
                        // The front collider is switched off here, and ObstacleScript.OnDisable
                        // turns it back on when the object is disabled.
                        if (instantiatedObjects[i].GetComponent<ObstacleScript>().frontCollider != null)
                        {
                            instantiatedObjects[i].GetComponent<ObstacleScript>().frontCollider.enabled = false;
                        }

                        break;
                    }
                    case ObstacleType.BUS_MOVING_WITHOUT_FRONT:
                    {
                        instantiatedObjects[i] = SpawningController.Instance.GetNextFreeBusMovingObstacle();
                        _leadingBus = instantiatedObjects[i].GetComponent<BusMovingScript>();
                        _leadingBus.isActivated = true;
                        if (listOfAttachedCoins.Count < 10 || coinsRoutes.Length == 1)
                        {
                            _leadingBus.SpawnCoins();
                        }

                        if (instantiatedObjects[i].GetComponent<ObstacleScript>().frontCollider != null)
                        {
                            instantiatedObjects[i].GetComponent<ObstacleScript>().frontCollider.enabled = false;
                        }

                        instantiatedObjects[i].GetComponent<BusMovingScript>().busSound.enabled =
                            !AudioController.Instance.soundsSource.mute;
                        break;
                    }
                    case ObstacleType.BUS_MOVING_FOLLOWER_WITOUT_FRONT:
                    {
                        instantiatedObjects[i] = SpawningController.Instance.GetNextFreeBusMovingObstacle();
                        _leadingBus.transformsOfMovingObjects.Add(instantiatedObjects[i].transform.GetChild(0));
                        if (listOfAttachedCoins.Count < 10 || coinsRoutes.Length == 1)
                        {
                            instantiatedObjects[i].GetComponent<BusMovingScript>().SpawnCoins();
                        }

                        if (instantiatedObjects[i].GetComponent<ObstacleScript>().frontCollider != null)
                        {
                            instantiatedObjects[i].GetComponent<ObstacleScript>().frontCollider.enabled = false;
                        }

                        instantiatedObjects[i].GetComponent<BusMovingScript>().busSound.enabled =
                            !AudioController.Instance.soundsSource.mute;
                        break;
                    }
                }

                // The slot is a direct child of the pattern, so copying its localRotation after
                // parenting gives the same orientation relative to the pattern. Only the position
                // is mirrored.
                instantiatedObjects[i].transform.SetParent(transform);
                var pos = positionsOfObstacles[i].transform.position;
                instantiatedObjects[i].transform.position = new Vector3(pos.x * _iMirror, pos.y, pos.z);
                instantiatedObjects[i].transform.localRotation = positionsOfObstacles[i].transform.localRotation;
                instantiatedObjects[i].SetActive(true);
            }
        }
    }

    void OnEnable()
    {
        // Each side has a half chance, except that tutorial patterns are never mirrored.
        _iMirror= (UnityEngine.Random.value > .5f ? 1 : -1);
        if (tutorialPattern)
        {
            _iMirror = 1;
        }
        _bCanSpawnAbility = true;
        if (_bCanSpawnObstacles || tutorialPattern)
        {
            print("----- onenable prebehol pre: " + gameObject.name);
            StartCoroutine(SpawnObjects());
            // The pattern is registered only when spawning starts, and OnDisable removes it again.
            SpawningController.Instance.listCurrentPatterns.Add(this);
        }

        _bCanSpawnObstacles = true;
    }

    void OnDisable()
    {
        // Awake sets up no slots for coin-only patterns, so only their coins are cleared.
        if (!containsOnlyCoins)
        {
            for (int i = 0; i < instantiatedObjects.Length; i++)
            {
                if (instantiatedObjects[i] != null)
                {
                    // Objects are deactivated rather than destroyed. The entries are cleared below
                    // so the next activation starts with an empty array.
                    instantiatedObjects[i].SetActive(false);
                }
            }

            for (int i = 0; i < instantiatedObjects.Length; i++)
            {
                instantiatedObjects[i] = null;
            }

            // In patterns whose name contains "short", every slot is switched back on so the next
            // activation sees all of them again.
            if (gameObject.name.Contains("short"))
            {
                for (int i = 0; i < positionsOfObstacles.Length; i++)
                {
                    positionsOfObstacles[i].gameObject.SetActive(true);
                }
            }
        }

        for (int i = 0; i < listOfAttachedCoins.Count; i++)
        {
            if (listOfAttachedCoins[i] != null)
            {
                listOfAttachedCoins[i].SetActive(false);
            }
        }

        // The next activation starts from spin angle 0, with no leader and an empty coin list.
        _fCurrentRotation = 0;
        _leadingBus = null;
        listOfAttachedCoins.Clear();


        SpawningController.Instance.listCurrentPatterns.Remove(this);
    }

    #endregion
}
