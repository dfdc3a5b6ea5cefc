/*
 * Fills the routes' points with pooled coins on each enable after the first, one route per frame,
 * and deactivates every coin it placed when disabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CoinsInAirScript : MonoBehaviour
{
    public CoinRouteScript[] coinRoutes;
    float _fCurrentRotation;

    bool _bCanInstantiate = false;
    public List<GameObject> _listOFCoins = new List<GameObject>();
    private void OnEnable()
    {

        // The first OnEnable only sets the flag, so coins appear from the second enable on.
        if (_bCanInstantiate)
        {
            StartCoroutine(SpawnCoins());
        }
        _bCanInstantiate = true;

    }

    private void OnDisable()
    {
        for (int i = 0; i < _listOFCoins.Count; i++)
        {
            if (_listOFCoins[i] != null)
                _listOFCoins[i].gameObject.SetActive(false);
        }
        _listOFCoins.Clear();
    }

    IEnumerator SpawnCoins()
    {
        for (int i = 0; i < coinRoutes.Length; i++)
        {
            CoinRouteScript coinRoute = coinRoutes[i].GetComponent<CoinRouteScript>();
            for (int j = 0; j < coinRoute.coinTransforms.Length; j++)
            {

                GameObject coin = SpawningController.Instance.GetNextFreeCoin();
                coin.transform.position = coinRoute.coinTransforms[j].position;
                coin.transform.parent = transform;
                coin.transform.GetChild(0).localRotation = Quaternion.Euler(new Vector3(0f, _fCurrentRotation, 0f));
                // The turn is never reset, so it keeps growing by 20 per coin across every spawn
                // pass.
                _fCurrentRotation += 20;
                coin.SetActive(true);
                _listOFCoins.Add(coin);
            }
            // Yielding after each route spreads the spawning over several frames.
            yield return null;
        }

    }
}
