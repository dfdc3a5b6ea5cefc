/*
 * Tags a placed obstacle with its kind and, on disable, turns its optional front collider back on,
 * since some spawn paths switch that collider off.
 */
using UnityEngine;

public class ObstacleScript : MonoBehaviour
{
    public ObstacleType obstacleType;
    public Collider frontCollider;

    void OnDisable()
    {
        if(frontCollider!=null)
            frontCollider.enabled = true;
    }
}

public enum ObstacleType { BUS, BUS_MOVING, CAR, CAR_MOVING, NABEH, ZATARASA_JUMP, ZATARASA_SLIDE, ZATARASA_UPLNA, CAR_OR_BUS_MOVING, BUS_MOVING_FOLLOWER, TREE, POLICE_DRONE, COLUMN, BUS_WITHOUT_FRONT, BUS_MOVING_WITHOUT_FRONT, BUS_MOVING_FOLLOWER_WITOUT_FRONT }
