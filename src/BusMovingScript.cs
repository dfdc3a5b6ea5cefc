/*
 * While activated, keeps a set of moving objects at a local z equal to the bus's lead over the
 * player, and places pooled coins on fixed points under the bus. Disabling deactivates those
 * coins still under the bus, parks the moving objects at local z 100 and empties both lists.
 * Enabling puts the first child, cached in Awake, back on the moving list.
 */
using System.Collections.Generic;
using UnityEngine;

public class BusMovingScript : MonoBehaviour
{

    Transform transformOfChild;
    public Transform playerTransform;
    public List<Transform> transformsOfMovingObjects;
    public Transform[] coinsPositions;
    public float distance;
    public bool isActivated;
    public AudioSource busSound;

    List<GameObject> _listOfAttachedCoins = new List<GameObject>();

    private void Awake()
    {
        transformOfChild = transform.GetChild(0);
    }

    void FixedUpdate()
    {
        if (isActivated)
        {
            // For example, a bus at z 150 and a player at z 100 give a distance of 50, which is
            // written into each object's local z.
            distance = transform.position.z - playerTransform.position.z;
            for (int i = 0; i < transformsOfMovingObjects.Count; i++)
            {
                transformsOfMovingObjects[i].localPosition = new Vector3(transformsOfMovingObjects[i].localPosition.x, transformsOfMovingObjects[i].localPosition.y, distance);
            }
        }
    }

    public void SpawnCoins()
    {
        float currentRotation = 0;
        for (int i = 0; i < coinsPositions.Length; i++)
        {
            GameObject coin = SpawningController.Instance.GetNextFreeCoin();
            coin.transform.position = coinsPositions[i].position;
            // Parenting the coin to its spawn point makes it travel with the bus.
            coin.transform.parent = coinsPositions[i];
            coin.transform.GetChild(0).localRotation = Quaternion.Euler(new Vector3(0f, currentRotation, 0f));
            // Each coin's model turns 20 degrees more than the previous one, so the first three
            // sit at 0, 20 and 40.
            currentRotation += 20;
            coin.SetActive(true);
            _listOfAttachedCoins.Add(coin);
        }
    }

    private void OnEnable()
    {
        transformsOfMovingObjects.Add(transformOfChild);
    }

    private void OnDisable()
    {
        isActivated = false;
        for (int i = 0; i < _listOfAttachedCoins.Count; i++)
        {
            if (_listOfAttachedCoins[i] != null && _listOfAttachedCoins[i].transform.IsChildOf(transform))
                _listOfAttachedCoins[i].SetActive(false);
        }
        _listOfAttachedCoins.Clear();


        for (int i = 0; i < transformsOfMovingObjects.Count; i++)
        {
            transformsOfMovingObjects[i].localPosition = new Vector3(transformsOfMovingObjects[i].localPosition.x, transformsOfMovingObjects[i].localPosition.y, 100);
        }
        transformsOfMovingObjects.Clear();
        
    }
}
