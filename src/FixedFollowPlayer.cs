/*
 * Keeps this object at the horizontal (XZ) offset from the player that it had at Start, leaving
 * its own height unchanged; LateUpdate runs after every Update, so it uses the player's position
 * after that frame's movement.
 */
using UnityEngine;

public class FixedFollowPlayer : MonoBehaviour
{
    private Transform myTransform;

    public Transform playerTransform;
    private float xDiff;
    private float zDiff;

    void Start()
    {
        myTransform = transform;
        xDiff = myTransform.position.x - playerTransform.position.x;
        zDiff = myTransform.position.z - playerTransform.position.z;
    }

    void LateUpdate()
    {
        myTransform.position = new Vector3(
            playerTransform.position.x + xDiff,
            myTransform.position.y,
            playerTransform.position.z + zDiff);
    }
}
