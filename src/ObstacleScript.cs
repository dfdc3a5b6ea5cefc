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
