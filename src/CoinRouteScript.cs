/*
 * Holds one route's coin positions, which CoinsInAirScript reads when it spawns coins.
 */
using UnityEngine;

public class CoinRouteScript : MonoBehaviour
{
    public Transform[] coinTransforms;
    // Start is called before the first frame update
    void Start()
    {

    }
}
